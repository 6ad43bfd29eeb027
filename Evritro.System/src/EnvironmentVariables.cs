/*
 * Expands ${name} and ${name:format} tokens in a string. Each token's name and format are
 * lowercased and passed to a caller-supplied lookup, and the lookup's result replaces the token.
 * The name specialfolder is handled here instead: its format is mapped to an
 * Environment.SpecialFolder path, with a macOS substitution for two shared folders.
 */
using System;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace System
{
    public static class EnvironmentVariables
    {
        /// <summary>
        /// Captures the token name, which has no spaces, colons or braces, and an optional format
        /// after the first colon. For example, ${specialfolder:UserProfile} gives variable
        /// specialfolder and format UserProfile.
        /// </summary>
        private static readonly Regex Variables =
            new Regex(
                @"\$(?<!{){@?(?<variable>[^ :{}]+)(?::(?<format>[^}]+))?}",
                RegexOptions.Compiled);

        public static string ExpandVariables(
            this string value,
            Func<string, string, string> getVariable = null)
        {
            if (string.IsNullOrWhiteSpace(value)) return null;

            // Without a lookup, every token other than specialfolder resolves to null, and
            // string.Replace with a null value deletes the token text.
            getVariable = getVariable ?? ((s,  s1) => null);

            // Matches come from the original string, while replacements go into value. A repeated
            // token is replaced everywhere on its first match, so later matches for it change
            // nothing.
            foreach (Match match in Variables.Matches(value))
            {
                if (!match.Success) continue;

                var wholeMatch = match.Groups["format"].Success
                    ? "${" + match.Groups["variable"].Value
                      + ":" + match.Groups["format"].Value + "}"
                    : "${" + match.Groups["variable"].Value + "}";
                var varName = match.Groups["variable"].Value.ToLowerInvariant();
                var format = match.Groups["format"].Success
                                 ? match.Groups["format"].Value.ToLowerInvariant()
                                 : null;
                if (varName == "specialfolder")
                {
                    // The folder name is parsed case-insensitively. An unrecognised name leaves
                    // the token in place, so ${specialfolder:Nope} survives expansion.
                    if (Enum.TryParse(match.Groups["format"].Value, true,
                                      out Environment.SpecialFolder specialFolderValue))
                    {
                        value = value.Replace(wholeMatch,  GetSpecialFolderPath(specialFolderValue));
                    }
                    continue;
                }

                value = value.Replace(wholeMatch, getVariable(varName, format));
            }


            return value;
        }

        public static string GetSpecialFolderPath(this Environment.SpecialFolder specialFolder)
        {
            if ( RuntimeInformation.IsOSPlatform( OSPlatform.Windows))
            {
                return Environment.GetFolderPath(specialFolder);
            }

            // Off Windows, macOS maps the two shared folders to their per-user counterparts, and
            // other platforms pass the value through unchanged.
            switch (specialFolder)
            {
                case Environment.SpecialFolder.CommonApplicationData:
                    specialFolder = RuntimeInformation.IsOSPlatform(OSPlatform.OSX)
                        ? Environment.SpecialFolder.ApplicationData
                        : specialFolder;
                    break;
                case Environment.SpecialFolder.CommonTemplates:
                    specialFolder = RuntimeInformation.IsOSPlatform(OSPlatform.OSX)
                        ? Environment.SpecialFolder.Templates
                        : specialFolder;
                    break;
            }

            return Environment.GetFolderPath(specialFolder);
        }
    }
}
