/*
 * Reads IPP printer attributes into a CupsPrinter and derives the addresses mobile clients use.
 * ToPrinter pairs each supported URI with the authentication and security entries at the same
 * index. iOSPrinterUri and AndroidPrinterUri then pick a URI by authentication method (Digest or
 * OAuth) and by a path hint. ToiOSProfileUri and ToInstructionUri rewrite a printer URL into web
 * addresses, and the instruction address embeds the profile path.
 */
using System;
using System.Linq;
using Evritro.Mobile.ServiceProxy.Models;
using Evritro.Printing.Ipp;
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Attribute.Extensions;
using Evritro.Printing.Ipp.Attribute.Value;
using Evritro.Printing.Ipp.Extensions;
using Evritro.Printing.Ipp.Message;
using Uri = System.Uri;
using UriBuilder = System.UriBuilder;

namespace Evritro.Mobile.ServiceProxy.Extensions
{
    public static class IppAttributeExtensions
    {
        /// <summary>
        /// Copies all values, in order, into an array of length ValueCount(); an attribute with no
        /// values gives an empty array.
        /// </summary>
        public static T[] GetValues<T>(this IppAttribute attribute) where T : IIppAttributeValue
        {
            var count = attribute.ValueCount();
            var values = new T[count];
            for (var i = 0; i < count; i++)
            {
                values[i] = attribute.GetValueAt<T>(i);
            }

            return values;
        }

        /// <summary>
        /// Reads the first value only; with an empty Values array it returns default(T) instead of
        /// throwing.
        /// </summary>
        public static T GetSingleValue<T>(this IppAttribute attribute) where T : IIppAttributeValue
        {
            if (attribute.Values.Length == 0)
            {
                return default;
            }
            
            return attribute.GetValueAt<T>(0);
        }

        /// <summary>
        /// Returns null when the response has no printer-attributes group. Only the first such
        /// group is read, unknown names are ignored, and a repeated name keeps its last value.
        /// </summary>
        public static CupsPrinter? ToPrinter(this IppResponseMessage responseMessage)
        {
            var printerAttributes = responseMessage.ChunkByGroupTag()
                .FirstOrDefault(x => x.Key == IppAttributeTag.PrinterAttributesTag);

            if (printerAttributes == null)
            {
                return null;
            }

            var printer = new CupsPrinter();
            var printerUri = new Uri[] { };
            var uriAuthenticationSupported = new string[] { };
            var uriSecuritySupported = new string[] { };

            foreach (var attribute in printerAttributes)
            {
                switch (attribute.Name)
                {
                    case "printer-uri-supported":
                        printerUri = attribute.GetValues<Printing.Ipp.Attribute.Value.Uri>().Select(x => new Uri(x.Value)).ToArray();
                        break;
                    case "uri-authentication-supported":
                        uriAuthenticationSupported = attribute.GetValues<Text>().Select(x => x.Value).ToArray();
                        break;
                    case "uri-security-supported":
                        uriSecuritySupported = attribute.GetValues<Text>().Select(x => x.Value).ToArray();
                        break;

                    case "printer-name":
                        printer.Name = attribute.GetSingleValue<Text>().Value;
                        break;

                    case "printer-location":
                        printer.Location = attribute.GetSingleValue<Text>().Value;
                        break;

                    case "printer-info":
                        printer.Description = attribute.GetSingleValue<Text>().Value;
                        break;
                }
            }

            // create printer uri mappings so we can decide what goes where
            printer.SupportedUri = new PrinterUri[printerUri.Length];
            // The three arrays are parallel, so entry i of authentication and security describes
            // URI i; they must be at least as long as the URI array. Example: two URIs with
            // authentication ["digest", "oauth"] give two PrinterUri entries paired by position.
            for (var i = 0; i < printerUri.Length; i++)
            {
                printer.SupportedUri[i] = new PrinterUri
                {
                    Uri = printerUri[i],
                    Authentication = uriAuthenticationSupported[i],
                    Security = uriSecuritySupported[i]
                };
            }

            return printer;
        }

        public static Uri? ToiOSProfileUri(this string? printerUrl)
        {
            if (string.IsNullOrEmpty(printerUrl))
            {
                return null;
            }
            
            var existingUri = new Uri(printerUrl);
            var builder = new UriBuilder(existingUri)
            {
                Scheme = existingUri.Scheme.EndsWith("s") ? Uri.UriSchemeHttps : Uri.UriSchemeHttp,
                Port = -1
            };

            builder.Path = builder.Path.TrimEnd('/') + "/ios";
            return builder.Uri;
        }

        /// <summary>
        /// Keeps only the host of the original URL, points at the instruction page there, and puts
        /// the iOS profile's path and query, encoded, into the path query parameter.
        /// </summary>
        public static Uri? ToInstructionUri(this string? printerUrl)
        {
            if (string.IsNullOrEmpty(printerUrl))
            {
                return null;
            }

            var existingUri = new Uri(printerUrl);
            var builder = new UriBuilder(existingUri.Host)
            {
                Scheme = existingUri.Scheme.EndsWith("s") ? Uri.UriSchemeHttps : Uri.UriSchemeHttp,
                Port = -1
            };

            builder.Path = builder.Path.TrimEnd('/') + "/ipp/pages/instructions.html";
            var query = System.Web.HttpUtility.ParseQueryString(builder.Query);
            query["path"] = printerUrl.ToiOSProfileUri().PathAndQuery;
            builder.Query = query.ToString();

            return builder.Uri;
        }

        /// <summary>
        /// Considers only URIs whose authentication is Digest, ignoring case. It prefers the first
        /// whose path and query contain ios and otherwise falls back to the first Digest URI. It
        /// returns null when the printer, its URI list or a Digest URI is missing.
        /// </summary>
        public static Uri? iOSPrinterUri(this CupsPrinter printer)
        {
            if (printer?.SupportedUri == null)
            {
                return null;
            }

            var printerUri = printer.SupportedUri.Where(x =>
                    string.Equals(x.Authentication, "Digest", StringComparison.InvariantCultureIgnoreCase))
                .ToArray();

            if (!printerUri.Any())
            {
                return null;
            }

            // spool-ipp seems to have two paths, we want the /ios version of the print spooling. By default we will always use the ios version
            // we're checking for contains because the port may not be set
            var uri = printerUri.FirstOrDefault(x => x.Uri.PathAndQuery.IndexOf("ios", StringComparison.InvariantCultureIgnoreCase) > 0) ?? printerUri.First();

            return uri.Uri;
        }

        /// <summary>
        /// Same selection as iOSPrinterUri, but over OAuth URIs and preferring a path containing
        /// android.
        /// </summary>
        public static Uri? AndroidPrinterUri(this CupsPrinter printer)
        {
            if (printer?.SupportedUri == null)
            {
                return null;
            }

            var printerUri = printer.SupportedUri.Where(x =>
                    string.Equals(x.Authentication, "OAuth", StringComparison.InvariantCultureIgnoreCase))
                .ToArray();

            if (!printerUri.Any())
            {
                return null;
            }

            var uri = printerUri.FirstOrDefault(x => x.Uri.PathAndQuery.IndexOf("android", StringComparison.InvariantCultureIgnoreCase) > 0) ?? printerUri.First();

            return uri.Uri;
        }

        /// <summary>
        /// Returns null when no OAuth URI is found; otherwise pairs the trimmed absolute URI with
        /// the printer name.
        /// </summary>
        public static AndroidPrinterInfo? AndroidPrinterInfo(this CupsPrinter printer)
        {
            var uri = printer.AndroidPrinterUri();

            if (string.IsNullOrWhiteSpace(uri?.AbsoluteUri))
            {
                return null;
            }

            return new AndroidPrinterInfo{ PrinterUrl = uri.AbsoluteUri.Trim(), PrinterName = printer.Name };
        }

        /// <summary>
        /// Treats the forbidden, not-authenticated and not-authorized IPP client errors as one
        /// authorization failure; any other status gives false.
        /// </summary>
        public static bool IsUnAuthorizedException(this Printing.Ipp.IppResponseException responseException)
        {
            return responseException.StatusCode == IppStatusCode.ClientErrorForbidden ||
                   responseException.StatusCode == IppStatusCode.ClientErrorNotAuthenticated ||
                   responseException.StatusCode == IppStatusCode.ClientErrorNotAuthorized;
        }
    }
}
