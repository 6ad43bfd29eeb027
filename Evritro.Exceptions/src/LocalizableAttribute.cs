/*
 * Attribute for classes; it declares no members or data.
 */
using System;

namespace Evritro.Exceptions
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class LocalizableAttribute : Attribute
    {
    }
}
