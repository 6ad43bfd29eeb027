/*
 * String helpers for URL slashes, presence checks, SHA hashing to Base64, email validation, comma
 * splitting and case conversion. The five case converters all run SymbolsPipe. It walks the text
 * once, splits words at spaces, hyphens, underscores, punctuation and uppercase letters, and lets
 * each converter decide how a word's first letter and separator are written.
 */
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace System
{
    public static class StringExtensions
    {
        [DebuggerStepThrough]
        public static string EnsureLeadingSlash(this string url)
        {
               // Null input throws here, unlike RemoveLeadingSlash, and at most one slash is
               // added.
               return url.StartsWith("/")
                ? url
                : $"/{url}";
        }

        [DebuggerStepThrough]
        public static string EnsureTrailingSlash(this string url)
        {
            return url.EndsWith("/")
                ? url
                : url + "/";
        }

        [DebuggerStepThrough]
        public static string RemoveLeadingSlash(this string url)
        {
            // Null passes through, and only one slash is removed, so "//a" becomes "/a".
            if (url?.StartsWith("/") == true)
                url = url.Substring(1);
            return url;
        }

        [DebuggerStepThrough]
        public static string RemoveTrailingSlash(this string url)
        {
            if (url?.EndsWith("/") == true)
                url = url.Substring(0, url.Length - 1);
            return url;
        }

        /// <summary>
        /// Returns true if the <param name="value"/> parameter is null or empty (""). 
        /// </summary>
        /// <param name="value"></param>
        [DebuggerStepThrough]
        public static bool IsMissing(this string value)
        {
            // Whitespace-only strings count as missing, because the test is IsNullOrWhiteSpace.
            return !IsPresent(value);
        }

        /// <summary>
        /// Returns true if the <param name="value"/> parameter is not null, empty, or consists only of white-space characters.
        /// </summary>
        public static bool IsPresent(this string value)
        {
            return !string.IsNullOrWhiteSpace(value);
        }

        public static string Sha256(this string input)
        {
            // Hashes the UTF-8 bytes and returns the digest as Base64. Null, empty or whitespace
            // input gives an empty string rather than a hash.
            return input.IsMissing() == false
                       ? Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(input).Sha256())
                       : string.Empty;
        }

        public static byte[] Sha256(this byte[] input)
        {
            if(input == null) return null;


            using (var sha512 = SHA256.Create())
            {
                return input.ComputeHash(sha512);
            }
        }

        public static string Sha512(this string input)
        {
            return input.IsMissing() == false
                       ? Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(input).Sha512())
                       : string.Empty;
        }

        public static byte[] Sha512(this byte[] input)
        {
            if (input == null) return null;
            using (var sha512 = SHA512.Create())
            {
                return input.ComputeHash(sha512);
            }
        }

        static byte[] ComputeHash(this byte[] input, HashAlgorithm hashAlgorithm) => hashAlgorithm.ComputeHash(input);

        public static bool IsValidEmail(this string email)
        {
            //Necessary because the Email match by itself doesn't reject non ASCII domains.
            string DomainMapper(Match match)
            {
                var idn = new IdnMapping();

                // Group 1 is the @ and group 2 is everything after the first @. GetAscii turns a
                // Unicode domain into its ASCII xn-- form and throws ArgumentException for an
                // invalid name, which the caller turns into false.
                string domainName = idn.GetAscii(match.Groups[2].Value);

                return match.Groups[1].Value + domainName;
            }

            if (string.IsNullOrWhiteSpace(email))
            {
                return false;
            }

            try
            {
                // Rewrites only the domain part, bounded by a 200 ms timeout. A timeout or an
                // invalid domain returns false before the pattern check runs.
                email = Regex.Replace(email,
                                      @"(@)(.+)$",
                                      DomainMapper,
                                      RegexOptions.None,
                                      TimeSpan.FromMilliseconds(200));
            }
            catch (RegexMatchTimeoutException)
            {
                return false;
            }
            catch (ArgumentException)
            {
                return false;
            }

            try
            {
                return EmailMatch.IsMatch(email);
            }
            catch (RegexMatchTimeoutException)
            {
                return false;
            }
        }

        /// <summary>
        /// The local part is either a quoted string or dot-separated atoms. The domain is either a
        /// bracketed dotted IPv4 literal or dot-separated labels ending in a top-level label of 2
        /// to 24 characters. Matching is case-insensitive with a 250 ms timeout.
        /// </summary>
        internal static Regex EmailMatch = new Regex(
                                                     @"^(?(\"")(\"".+?(?<!\\)\""@)|(([a-z0-9!#$%&'*+/=?^_‘{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_‘{|}~-]+)*)@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-0-9a-z]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$",
                                                     RegexOptions.IgnoreCase | RegexOptions.Compiled,
                                                     TimeSpan.FromMilliseconds(250));

        public static string[] FromCsv(this string value)
        {
            // Empty items are kept, so "a,,b" gives three entries. Null or whitespace input gives
            // an empty array.
            if (!string.IsNullOrWhiteSpace(value))
                return value.Split(',').Select(a => a.Trim()).ToArray();
            return new string[] {};
        }


        /// <summary>
        /// Word separators in the input. Only the converter's own delimiter among them is kept in
        /// the output; the others are dropped.
        /// </summary>
        private static readonly char[] Delimiters = { ' ', '-', '_' };

        /// <summary>
        /// The '\0' delimiter matches no separator, so all separators are dropped and every word
        /// start is uppercased: "hello world" becomes "HelloWorld". Later letters keep their case,
        /// so "HELLO" stays "HELLO".
        /// </summary>
        public static string ToPascalCase(this string source)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));

            // Symbols logic
            return SymbolsPipe(
                source,
                '\0',
                (s, i) => new[] { char.ToUpperInvariant(s) });
        }

        /// <summary>
        /// The first word, and any word after punctuation, gets a lowercase initial because the
        /// flag is still true there, while later words get uppercase: "Hello world" becomes
        /// "helloWorld".
        /// </summary>
        public static string ToCamelCase(this string source)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));

            // Symbols logic
            return SymbolsPipe(source, '\0', (s, disableFrontDelimiter) =>
                disableFrontDelimiter
                    ? new[] {char.ToLowerInvariant(s)}
                    : new[] { char.ToUpperInvariant(s) });
        }

        /// <summary>
        /// Each word start after the first gets '-' plus its lowercase letter. "HelloWorld" and
        /// "hello_world" both give "hello-world", and "ABC" gives "a-b-c".
        /// </summary>
        public static string ToKebabCase(this string source)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));

            // Symbols logic
            return SymbolsPipe(source, '-', (s, disableFrontDelimiter) =>
                disableFrontDelimiter
                    ? new[] {char.ToLowerInvariant(s)}
                    : new[] {'-', char.ToLowerInvariant(s)});
        }

        /// <summary>
        /// Same rules as kebab case, using '_': "Hello World" becomes "hello_world".
        /// </summary>
        public static string ToSnakeCase(this string source)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));

            // Symbols logic
            return SymbolsPipe(source, '_',
                (s, disableFrontDelimiter) =>
                    disableFrontDelimiter
                        ? new[] {char.ToLowerInvariant(s)}
                        : new[] {'_', char.ToLowerInvariant(s)});
        }

        /// <summary>
        /// Like kebab case, but word initials are uppercased: "hello world" becomes "Hello-World".
        /// </summary>
        public static string ToTrainCase(this string source)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));

            // Symbols logic
            return SymbolsPipe(source, '-', (s, disableFrontDelimiter) =>
                disableFrontDelimiter
                    ? new[] {char.ToUpperInvariant(s)}
                    : new[] {'-', char.ToUpperInvariant(s)});
        }

        private static string SymbolsPipe(string source,
            char mainDelimiter,
            Func<char, bool, char[]> newWordSymbolHandler)
        {
            StringBuilder sb = new StringBuilder();
            // newWord marks that the next letter starts a word. disableFrontDelimiter tells the
            // handler not to emit a separator; it is true at the start, after a kept main
            // delimiter and after punctuation.
            bool newWord = true; bool disableFrontDelimiter = true;
            foreach (var symbol in source)
            {
                // Current symbol is delimiter - convert to main delimiter
                if (Delimiters.Contains(symbol))
                {
                    // A kept delimiter sets the flag so the next word's handler adds no second
                    // separator, which keeps "hello-world" from becoming "hello--world".
                    if (symbol == mainDelimiter)
                    {
                        sb.Append(symbol);
                        disableFrontDelimiter = true;
                    }
                    newWord = true;
                    continue;
                }
                // Current symbol is "symbol" (non letter, non digit)
                if (!char.IsLetterOrDigit(symbol))
                {
                    // Punctuation is copied unchanged and acts as a word boundary with no
                    // separator, so kebab case keeps "a.b" as "a.b".
                    sb.Append(symbol);
                    disableFrontDelimiter = true;
                    newWord = true;
                    continue;
                }
                // Current symbol is first letter of word
                if (newWord || char.IsUpper(symbol))
                {
                    // An uppercase letter inside a word also starts a new word, but digits never
                    // do, so "abc123" stays one word.
                    sb.Append(newWordSymbolHandler(symbol, disableFrontDelimiter));
                    disableFrontDelimiter = false;
                    newWord = false;
                    continue;
                }
                // Append normal letter or digit
                sb.Append(symbol);
            }

            return sb.ToString();
        }
    }
}
