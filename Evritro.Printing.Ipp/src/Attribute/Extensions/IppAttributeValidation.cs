/*
 * Rule for checking one named attribute: whether it may repeat, which value tags it accepts, and a
 * custom check.
 */
using System;
using Evritro.Printing.Ipp.Exceptions;

namespace Evritro.Printing.Ipp.Attribute.Extensions
{
    public struct IppAttributeValidation
    {
        public string Name;
        public bool AllowMultipleValues;
        public IppAttributeTag[] ValueTags;
        public Func<IppAttribute, bool> Verify;
    }
}
