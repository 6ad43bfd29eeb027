/*
 * Extension methods that read one attribute from an assembly, either the build date or the file
 * version, and return null when the assembly does not carry it.
 */
using System.Reflection;

namespace System
{
    public static class AssemblyExtensions
    {
        private static T GetAssemblyAttribute<T>(this ICustomAttributeProvider assembly)
            where T : Attribute
        {
            var attributes = assembly.GetCustomAttributes(typeof(T), true);

            if (attributes.Length == 0)
            {
                // For these attribute classes default(T) is null, so callers must check the result
                // before reading its value.
                return default(T);
            }

            return (T)attributes[0];
        }

        public static AssemblyBuildDateAttribute GetAssemblyBuildDate( this Assembly assembly)
        {
            return GetAssemblyAttribute<AssemblyBuildDateAttribute>(assembly);
        }

        public static AssemblyFileVersionAttribute GetAssemblyFileVersion(this Assembly assembly)
        {
            return GetAssemblyAttribute<AssemblyFileVersionAttribute>(assembly);
        }
    }
}
