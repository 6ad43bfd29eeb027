/*
 * Assembly-level attribute that carries a build date as an unparsed string, read back through
 * GetAssemblyBuildDate.
 */
using System;

namespace System
{
    [AttributeUsage(AttributeTargets.Assembly)]
    public class AssemblyBuildDateAttribute : Attribute
    {
        public AssemblyBuildDateAttribute(string value)
        {
            Date = value;
        }

        public string Date { get; }
    }
}
