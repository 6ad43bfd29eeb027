/*
 * String helpers for the JSON formatters. They convert between dash-separated IPP names and joined
 * capitalised names, and render a string as an escaped literal.
 */
using System;
using System.Linq;
using System.Text;

namespace Evritro.Printing.Ipp.Formatters.Extensions
{
    public static class StringExtensions
    {
        public static string DashSeparatedToCamelCase(this string s)
        {
            // Null and empty input come back unchanged.
            if (string.IsNullOrEmpty(s)) return s;

            // Empty parts from repeated or edge dashes are dropped, and each remaining part gets
            // an upper-case first letter and a lower-case rest; for example, "job-state-REASONS"
            // becomes "JobStateReasons".
            return s.Split(new[] {"-"}, StringSplitOptions.RemoveEmptyEntries)
                .Select(part => char.ToUpperInvariant(part[0]) + part.Substring(1, part.Length - 1).ToLowerInvariant())
                .Aggregate(string.Empty, (s1, s2) => s1 + s2);
        }

        public static string CamelCaseToDashSeparated(this string s)
        {
            var builder = new StringBuilder();
            foreach (var c in s)
            {
                // A dash goes before each upper-case letter except the first output character, so
                // "JobState" gives "job-state" and "URIScheme" gives "u-r-i-scheme"; a null string
                // throws when enumerated.
                if (char.IsUpper(c) && builder.Length != 0)
                    builder.Append('-');
                builder.Append(char.ToLower(c));
            }

            return builder.ToString();
        }

        public static string ToLiteral(this string input, bool escapeQuotes = true)
        {
            // The capacity covers the input plus the two surrounding quotes.
            var literal = new StringBuilder(input.Length + 2);
            if (escapeQuotes) literal.Append("\"");

            foreach (var c in input)
                switch (c)
                {
                    case '\'':
                        if (escapeQuotes) literal.Append("\\'");
                        break;
                    case '"':
                        if (escapeQuotes) literal.Append("\\\"");
                        break;
                    case '\\':
                        if (escapeQuotes) literal.Append("\\\\");
                        break;
                    // Control characters that have a short C# escape are written in that form
                    // whatever the value of escapeQuotes.
                    case '\0':
                        literal.Append("\\0");
                        break;
                    case '\a':
                        literal.Append("\\a");
                        break;
                    case '\b':
                        literal.Append("\\b");
                        break;
                    case '\f':
                        literal.Append("\\f");
                        break;
                    case '\n':
                        literal.Append("\\n");
                        break;
                    case '\r':
                        literal.Append("\\r");
                        break;
                    case '\t':
                        literal.Append("\\t");
                        break;
                    case '\v':
                        literal.Append("\\v");
                        break;
                    default:
                        if (c >= ' ' && c <= '~')
                        {
                            literal.Append(c);
                        }
                        else
                        {
                            literal.Append("\\u");
                            literal.Append(((int) c).ToString("x4"));
                        }

                        break;
                }

            if (escapeQuotes) literal.Append("\"");
            return literal.ToString();
        }
    }
}
