/*
 * Translates between the IPP attribute model of the Evritro printing library and the Android print
 * framework for a print service. ToPrinterAttributes flattens the attributes a printer returns
 * into a PrinterAttributes model that holds flag masks for color and duplex, margins in mils and
 * raw media keywords. ToCapabilitiesInfo turns that model into a PrinterCapabilitiesInfo, which
 * ToPrinterInfo can attach to a PrinterInfo. In the other direction, GetPrintJobAttributes
 * converts the user's PrintJobInfo into the IPP attributes for a job request. Media keywords that
 * end in a size, such as _210x297mm, become Android MediaSize objects whose Id is the keyword
 * itself, so a chosen size can be sent back unchanged as media-size-name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Evritro.Mobile.ServiceProxy.Extensions;
using Evritro.Printing.Ipp;
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Attribute.Value;
using Evritro.Printing.Ipp.Standard.Operation;
using Evritro.Mobile.ServiceProxy.Models;
using Android;
using Android.Content;
using Android.OS;
using Android.Print;
using Android.Webkit;
using IppAttribute = Evritro.Printing.Ipp.Attribute.IppAttribute;
using IppAttributeTag = Evritro.Printing.Ipp.IppAttributeTag;

namespace SppMobile.Common.Platforms.Droid
{
    /// <summary>
    /// Extension methods only; the results depend on the arguments and the device API level, and
    /// the compiled regex is the only shared object.
    /// </summary>
    public static class CupServicesExtensions
    {
        /// <summary>
        /// Mils (thousandths of an inch) per millimetre, 1000 / 25.4. DetermineMarginFromAttribute
        /// multiplies hundredths of a millimetre by it and divides by 100 to get mils, and
        /// GetPrintJobAttributes divides by it to convert back.
        /// </summary>
        private const double MM_IN_MILS = 39.3700787;
        
        /// <summary>
        /// Matches the trailing size part of a media keyword: an underscore, width, 'x', height,
        /// then lowercase unit letters, at the very end of the string. For iso_a4_210x297mm, group
        /// 1 is 210x297mm, groups 2 and 3 are 210 and 297, and group 4 is mm. Numbers may contain
        /// one decimal point, as in 8.5. Only lowercase unit letters match.
        /// </summary>
        static readonly Regex MediaSizeRegex = new Regex("_((\\d*\\.?\\d+)x(\\d*\\.?\\d+)([a-z]+))$", RegexOptions.Compiled);

        /// <summary>
        /// The printer's local id is read back as an absolute URI, so printer ids for this service
        /// have to be created with the printer URI as their local id. A local id that is not a
        /// valid absolute URI makes the Uri constructor throw UriFormatException.
        /// </summary>
        public static System.Uri PrinterUri(this PrintJobInfo printJobInfo)
        {
            return new System.Uri(printJobInfo.PrinterId.LocalId);
        }

        public static PrinterInfo ToPrinterInfo(this PrinterId printerId, string name, PrinterCapabilitiesInfo capabilitiesInfo = null)
        {
            // A null name stays null after the conditional trim, and a whitespace-only name
            // becomes empty, so both fall back to the fixed display name below.
            name = name?.Trim();
            if (string.IsNullOrEmpty(name))
            {
                name = "Secure Printer";
            }

            // Every printer is reported as idle; no live status is read here.
            var builder = new PrinterInfo.Builder(printerId, name, PrinterStatus.Idle);

            // The custom icon is only set on API 24 (Nougat) and above, where the builder has
            // these setters.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.N)
            {
                builder.SetIconResourceId(SppMobile.Common.Android.Resource.Drawable.printer).SetHasCustomPrinterIcon(true);
            }

            // Capabilities are optional; without them the built PrinterInfo carries none.
            if (capabilitiesInfo != null)
            {
                builder.SetCapabilities(capabilitiesInfo);
            }

            return builder.Build();
        }

        /// <summary>
        /// Walks the IPP printer attributes once and copies the known ones into the model; names
        /// the switch does not handle are ignored. If a name repeats, the later value wins for
        /// plain assignments, while the color and duplex masks accumulate across both. Afterwards,
        /// masks and defaults with no recognised bit are replaced by monochrome and one-sided. A
        /// null collection returns null.
        /// </summary>
        public static Evritro.Mobile.ServiceProxy.Models.PrinterAttributes ToPrinterAttributes(this IppAttributeCollection printerAttributes)
        {
            if (printerAttributes == null)
            {
                return null;
            }

            var attributes = new Evritro.Mobile.ServiceProxy.Models.PrinterAttributes();
            foreach (var attribute in printerAttributes)
            {
                switch (attribute.Name)
                {
                    case "printer-resolution-default":
                        var defaultDpi = attribute.GetSingleValue<Resolution>();
                        // Only the cross-feed value of the resolution is kept. A missing value
                        // leaves DefaultDpi null, and ToCapabilitiesInfo later substitutes its own
                        // default.
                        attributes.DefaultDpi = defaultDpi?.CrossFeedResolution;
                        break;
                    case "printer-resolution-supported":
                        // Each supported resolution is reduced the same way, so the feed-direction
                        // values are dropped.
                        attributes.DpiSupported = attribute.GetValues<Resolution>().Select(x => x.CrossFeedResolution).ToArray();
                        break;
                    case "media-default":
                        // The keyword is read through its Text form; the null-conditional keeps a
                        // missing value as null.
                        attributes.MediaDefault = ((Text)attribute.GetSingleValue<Keyword>())?.Value;
                        break;
                    case "media-supported":
                        // Raw keywords such as iso_a4_210x297mm are stored unparsed;
                        // ToCapabilitiesInfo turns them into sizes.
                        attributes.MediaSupported = attribute.GetValues<Keyword>().Select(x => ((Text)x)?.Value).ToArray();
                        break;
                    case "print-color-mode-supported":
                        // Builds a bit mask from the supported keywords, ignoring case. 'color'
                        // and 'auto' set the Color bit, any keyword ending in monochrome (plain or
                        // process-monochrome) sets the Monochrome bit, and other keywords are
                        // skipped. With Android's values Monochrome 1 and Color 2, a printer
                        // listing both ends at 3.
                        foreach (var color in attribute.GetValues<Keyword>())
                        {
                            if (string.Equals("color", color.Value, StringComparison.OrdinalIgnoreCase)) //monochrome,color,processmonochrome,processmonochrome
                            {
                                attributes.ColorModeSupported |= (int)(PrintColorMode.Color);
                            }
                            else if (string.Equals("auto", color.Value, StringComparison.OrdinalIgnoreCase)) //monochrome,color,processmonochrome,processmonochrome
                            {
                                attributes.ColorModeSupported |= (int)(PrintColorMode.Color);
                            }
                            else if (color.Value.EndsWith("monochrome", StringComparison.OrdinalIgnoreCase))
                            {
                                attributes.ColorModeSupported |= (int)(PrintColorMode.Monochrome);
                            }
                        }
                        break;
                    case "print-color-mode-default":
                        {
                            // Unlike the supported list, this comparison is case-sensitive and
                            // only an exact 'color' counts, so 'auto', any other keyword and a
                            // missing value all give Monochrome.
                            var value = ((Text)attribute.GetSingleValue<Keyword>())?.Value;
                            if (string.Equals("color", value))
                            {
                                attributes.ColorModeDefault = (int)PrintColorMode.Color;
                            }
                            else
                            {
                                attributes.ColorModeDefault = (int)PrintColorMode.Monochrome;
                            }
                        }
                        break;
                    case "sides-default":
                        {
                            // Maps the IPP sides keyword to Android's duplex mode; unknown or
                            // missing values become one-sided (None).
                            var value = ((Text)attribute.GetSingleValue<Keyword>())?.Value;
                            if (string.Equals("one-sided", value, StringComparison.OrdinalIgnoreCase))
                            {
                                attributes.DuplexModeDefault = (int)DuplexMode.None;
                            }
                            else if (string.Equals("two-sided-long-edge", value, StringComparison.OrdinalIgnoreCase))
                            {
                                attributes.DuplexModeDefault = (int)DuplexMode.LongEdge;
                            }
                            else if (string.Equals("two-sided-short-edge", value, StringComparison.OrdinalIgnoreCase))
                            {
                                attributes.DuplexModeDefault = (int)DuplexMode.ShortEdge;
                            }
                            else
                            {
                                attributes.DuplexModeDefault = (int)DuplexMode.None;
                            }
                        }
                        break;
                    case "sides-supported":
                        // Accumulates Android duplex flags (None 1, LongEdge 2, ShortEdge 4), so
                        // one-sided plus two-sided-long-edge gives 3. Unknown keywords add
                        // nothing.
                        foreach (var sides in attribute.GetValues<Keyword>())
                        {
                            if (string.Equals("one-sided", sides.Value, StringComparison.OrdinalIgnoreCase))
                            {
                                attributes.DuplexModeSupported |= (int)DuplexMode.None;
                            }
                            else if (string.Equals("two-sided-long-edge", sides.Value,
                                StringComparison.OrdinalIgnoreCase))
                            {
                                attributes.DuplexModeSupported |= (int)DuplexMode.LongEdge;
                            }
                            else if (string.Equals("two-sided-short-edge", sides.Value,
                                StringComparison.OrdinalIgnoreCase))
                            {
                                attributes.DuplexModeSupported |= (int)DuplexMode.ShortEdge;
                            }
                        }
                        break;
                    // Each margin-supported attribute is reduced to its smallest listed value,
                    // converted to mils.
                    case "media-left-margin-supported":
                        attributes.MediaLeftMarginSupported = DetermineMarginFromAttribute(attribute);
                        break;
                    case "media-right-margin-supported":
                        attributes.MediaRightMarginSupported = DetermineMarginFromAttribute(attribute);
                        break;
                    case "media-top-margin-supported":
                        attributes.MediaTopMarginSupported = DetermineMarginFromAttribute(attribute);
                        break;
                    case "media-bottom-margin-supported":
                        attributes.MediaBottomMarginSupported = DetermineMarginFromAttribute(attribute);
                        break;
                }
            }

            //try to fix for Android 19
            if (Build.VERSION.SdkInt == BuildVersionCodes.Kitkat && attributes.ColorModeSupported == (int)PrintColorMode.Monochrome)
            {
                // Both bits give a mask of 3, so a monochrome-only printer is also offered color
                // on this API level.
                attributes.ColorModeSupported = (int)PrintColorMode.Monochrome | (int)PrintColorMode.Color;
            }

            // A mask with neither bit set, for example when every listed keyword was unrecognised,
            // becomes monochrome so the capabilities builder always receives at least one color
            // mode.
            if ((attributes.ColorModeSupported & ((int)PrintColorMode.Monochrome | (int)PrintColorMode.Color)) == 0)
            {
                attributes.ColorModeSupported = (int)PrintColorMode.Monochrome;
            }
            // The default gets the same check, although the switch above already assigns
            // Monochrome or Color whenever print-color-mode-default is present.
            if ((attributes.ColorModeDefault & ((int)PrintColorMode.Monochrome | (int)PrintColorMode.Color)) == 0)
            {
                attributes.ColorModeDefault = (int)PrintColorMode.Monochrome;
            }

            // The same rule applies to duplex: a mask with none of the three flags becomes
            // one-sided, and so does the default.
            if ((attributes.DuplexModeSupported & ((int)DuplexMode.LongEdge | (int)DuplexMode.ShortEdge | (int)DuplexMode.None)) == 0)
            {
                attributes.DuplexModeSupported = (int)DuplexMode.None;
            }
            if ((attributes.DuplexModeDefault & ((int)DuplexMode.LongEdge | (int)DuplexMode.ShortEdge | (int)DuplexMode.None)) == 0)
            {
                attributes.DuplexModeDefault = (int)DuplexMode.None;
            }
            
            return attributes;
        }

        /// <summary>
        /// Builds Android capabilities from the model. Media keywords go through
        /// GetMediaSizeFromAttributeValue, where the context supplies localized labels. The default
        /// size is added first, then resolutions, color modes, duplex modes and minimum margins. A
        /// null model returns null.
        /// </summary>
        public static PrinterCapabilitiesInfo ToCapabilitiesInfo(this PrinterAttributes printerAttributes, PrinterId printerId, Context context)
        {
            if (printerAttributes == null)
            {
                return null;
            }

            var builder = new PrinterCapabilitiesInfo.Builder(printerId);

            // A null or unparseable default keyword yields null, so ISO A4 becomes the default
            // size.
            var defaultMediaSize = GetMediaSizeFromAttributeValue(printerAttributes.MediaDefault, context) ?? PrintAttributes.MediaSize.IsoA4; ;
            builder.AddMediaSize(defaultMediaSize, isDefault: true);

            foreach (var mediaSupported in printerAttributes.MediaSupported)
            {
                var mediaSize = GetMediaSizeFromAttributeValue(mediaSupported, context);
                // Sizes with the same Id as the default are skipped so the default is not listed
                // twice. Keywords that do not parse (no size part, or a unit other than mm or in)
                // are dropped.
                if (mediaSize != null && mediaSize.Id != defaultMediaSize?.Id)
                {
                    builder.AddMediaSize(mediaSize, false);
                }
            }

            // The default resolution is always added with id "0" and is square, using DefaultDpi
            // or 30 when the printer gave none.
            var defaultDpi = printerAttributes.DefaultDpi ?? 30;
            builder.AddResolution(new PrintAttributes.Resolution("0", $"{defaultDpi}x{defaultDpi} dpi", defaultDpi, defaultDpi), true);
            // Each supported dpi is square and takes its list index as id, so 600 becomes '600x600
            // dpi'.
            for (int i = 0; i < printerAttributes.DpiSupported.Length; i++)
            {
                int dpi = printerAttributes.DpiSupported[i];

                builder.AddResolution(new PrintAttributes.Resolution(
                    $"{i}",
                    $"{dpi}x{dpi} dpi",
                    dpi,
                    dpi), false);
            }

            // When the model came from ToPrinterAttributes, both color values are non-zero.
            builder.SetColorModes(printerAttributes.ColorModeSupported, printerAttributes.ColorModeDefault);

            // Duplex modes are only set on API 23 (Marshmallow) and above, where the builder has
            // SetDuplexModes. The int masks are cast back to the DuplexMode flags they were built
            // from.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
            {
                builder.SetDuplexModes((DuplexMode)printerAttributes.DuplexModeSupported, (DuplexMode)printerAttributes.DuplexModeDefault);
            }

            // The model's margins are already in mils. The Margins constructor takes them in left,
            // top, right, bottom order, which is why the fields are passed in that sequence.
            builder.SetMinMargins(new PrintAttributes.Margins(
                printerAttributes.MediaLeftMarginSupported,
                printerAttributes.MediaTopMarginSupported,
                printerAttributes.MediaRightMarginSupported,
                printerAttributes.MediaBottomMarginSupported));

            return builder.Build();
        }

        /// <summary>
        /// Builds the IPP attributes for a job submission. Margins are converted from Android's
        /// mils to the hundredths of a millimetre that IPP expects.
        /// </summary>
        public static IList<IppAttribute> GetPrintJobAttributes(this PrintJobInfo printJobInfo, string? jobName)
        {
            var attributes = printJobInfo.Attributes;

            // The leading dot is removed because MimeTypeMap looks up the bare extension, e.g. pdf
            // for report.pdf. A null jobName gives an empty extension.
            var extension = Path.GetExtension(jobName)?.TrimStart('.') ?? "";
            var mimeType = MimeTypeMap.Singleton.GetMimeTypeFromExtension(extension);

            // Android duplex mode becomes the IPP sides keyword; None and any other value stay
            // one-sided.
            var sides = "one-sided";
            if (attributes.DuplexMode == DuplexMode.LongEdge)
            {
                sides = "two-sided-long-edge";
            }
            else if (attributes.DuplexMode == DuplexMode.ShortEdge)
            {
                sides = "two-sided-short-edge";
            }

            // media-col carries the size keyword and the four margins. A size parsed from a
            // printer keyword sends that keyword back (e.g. iso_a4_210x297mm), while a predefined
            // Android size sends its Android Id. Example margin: 166 mils * 100 / 39.37 = 421.6,
            // rounded to 422 hundredths of a millimetre.
            var memberAttributes = new IIppAttributeValue[]
            {
                new MemberName(IppAttributeTag.JobTemplate, "media-size-name", new Keyword(attributes.GetMediaSize().Id)),
                new MemberName(IppAttributeTag.JobTemplate, "media-right-margin", new Integer((int)Math.Round(attributes.MinMargins.RightMils * 100.0 / MM_IN_MILS))),
                new MemberName(IppAttributeTag.JobTemplate, "media-left-margin", new Integer((int)Math.Round(attributes.MinMargins.LeftMils * 100.0 / MM_IN_MILS))),
                new MemberName(IppAttributeTag.JobTemplate, "media-top-margin", new Integer((int)Math.Round(attributes.MinMargins.TopMils * 100.0 / MM_IN_MILS))),
                new MemberName(IppAttributeTag.JobTemplate, "media-bottom-margin", new Integer((int)Math.Round(attributes.MinMargins.BottomMils * 100.0 / MM_IN_MILS))),
            };

            // The requesting user name is fixed and copies come from the job info.
            // print-color-mode is the lower-cased enum name, giving 'color' or 'monochrome' for
            // the two Android modes.
            var jobAttributes = new List<IppAttribute>()
            {
                new RequestingUserName("PrintUser"),
                new IppAttribute(IppAttributeTag.Operation, IppAttributeTag.NameWithoutLanguage, "job-name", jobName),
                new Collection(IppAttributeTag.JobTemplate, "media-col", memberAttributes),
                new IppAttribute(IppAttributeTag.JobTemplate, IppAttributeTag.Integer, "copies", printJobInfo.Copies),
                new IppAttribute(IppAttributeTag.JobTemplate, IppAttributeTag.Keyword, "print-color-mode", attributes.ColorMode.ToString().ToLower()),
                new IppAttribute(IppAttributeTag.JobTemplate, IppAttributeTag.Keyword, "sides", sides)
            };

            // document-format is only sent when the extension maps to a MIME type; otherwise the
            // request carries no format attribute.
            if (!string.IsNullOrEmpty(mimeType))
            {
                jobAttributes.Add(new IppAttribute(IppAttributeTag.Operation, IppAttributeTag.MimeMediaType, "document-format", mimeType));
            }

            return jobAttributes;
        }

        /// <summary>
        /// Converts an IPP margin list in hundredths of a millimetre to the smallest margin in
        /// mils. An attribute with no values gives 0, and a null entry counts as 0. Example: values
        /// 423 and 300 give 166 and 118 mils (39.37 * v / 100, truncated), so 118 is returned.
        /// </summary>
        private static int DetermineMarginFromAttribute(IppAttribute attribute)
        {
            if (attribute.Values.Length < 1)
            {
                return 0;
            }

            // Starting at int.MaxValue lets the first value always replace it.
            int margin = int.MaxValue;

            foreach (var value in attribute.GetValues<Integer>())
            {
                // The cast truncates rather than rounds, so positive margins are rounded down.
                // GetPrintJobAttributes rounds to nearest in the reverse direction.
                int currentMargin = (int)((MM_IN_MILS * (value?.Value ?? 0)) / 100.0);
                margin = Math.Min(margin, currentMargin);
            }

            return margin;
        }

        /// <summary>
        /// Parses a media keyword into an Android MediaSize in mils, or returns null. The Id is the
        /// whole trimmed keyword. The label is the localized label of a matching predefined Android
        /// size when GetLabel finds one, else the keyword's size part. Only mm and in units are
        /// accepted.
        /// </summary>
        private static PrintAttributes.MediaSize GetMediaSizeFromAttributeValue(string value, Context context)
        {
            // Null becomes empty, which the regex cannot match, so the method returns null.
            value = value?.Trim() ?? string.Empty;
            var match = MediaSizeRegex.Match(value);
            if (match.Success)
            {
                //Default to name found in CUPS
                string label = GetLabel(value)?.GetLabel(context.PackageManager);
                //Break down HumanReadableName
                try
                {
                    // float.Parse uses the invariant culture. A parse failure falls into the
                    // empty catch and the method returns null.
                    float widthInMils = float.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture);
                    // Group 1 holds the full size text, groups 2 and 3 the width and height
                    // numbers, and group 4 the unit that picks the conversion.
                    float heightInMils = float.Parse(match.Groups[3].Value, CultureInfo.InvariantCulture);
                    var suffix = match.Groups[4].Value;

                    // mm values are divided by 25.4 and multiplied by 1000, so 210x297mm gives
                    // 8267.7 x 11692.9 mils, rounded later to 8268 x 11693. in values are only
                    // scaled, so 8.5x11in gives 8500 x 11000. Any other unit returns null straight
                    // away.
                    switch (suffix)
                    {
                        case "mm":
                            widthInMils /= (float)25.4;
                            heightInMils /= (float)25.4;

                            widthInMils *= 1000;
                            heightInMils *= 1000;
                            break;
                        case "in":
                            widthInMils *= 1000;
                            heightInMils *= 1000;
                            break;
                        default:
                            return null;
                    }

                    // When GetLabel found no predefined size, group 1 (e.g. 210x297mm) serves as
                    // the label.
                    if (string.IsNullOrEmpty(label))
                    {
                        label = match.Groups[1].Value;
                    }

                    // Rounding happens here. Any exception the MediaSize constructor throws is
                    // also caught by the empty catch and ends in the null return below.
                    return new PrintAttributes.MediaSize(value, label, (int)Math.Round(widthInMils), (int)Math.Round(heightInMils));
                }
                catch { }
            }

            return null;
        }

        /// <summary>
        /// Maps a keyword to a predefined Android MediaSize by case-insensitive prefix; the caller
        /// uses only its localized label, not its dimensions. The first matching prefix wins, so
        /// order matters: the '1' entries end in an underscore (ISO_A1_, PRC_1_ and so on) so they
        /// do not also claim the '10' keywords, which have their own entries. Keywords with no
        /// listed prefix give null.
        /// </summary>
        static PrintAttributes.MediaSize GetLabel(string value)
        {
            if (value.StartsWith("ISO_A0", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.IsoA0;
            if (value.StartsWith("ISO_A1_", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.IsoA1;
            if (value.StartsWith("ISO_A10", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.IsoA10;
            if (value.StartsWith("ISO_A2", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.IsoA2;
            if (value.StartsWith("ISO_A3", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.IsoA3;
            if (value.StartsWith("ISO_A4", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.IsoA4;
            if (value.StartsWith("ISO_A5", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.IsoA5;
            if (value.StartsWith("ISO_A6", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.IsoA6;
            if (value.StartsWith("ISO_A7", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.IsoA7;
            if (value.StartsWith("ISO_A8", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.IsoA8;
            if (value.StartsWith("ISO_A9", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.IsoA9;
            if (value.StartsWith("ISO_B0", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.IsoB0;
            if (value.StartsWith("ISO_B1_", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.IsoB1;
            if (value.StartsWith("ISO_B10", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.IsoB10;
            if (value.StartsWith("ISO_B2", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.IsoB2;
            if (value.StartsWith("ISO_B3", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.IsoB3;
            if (value.StartsWith("ISO_B4", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.IsoB4;
            if (value.StartsWith("ISO_B5", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.IsoB5;
            if (value.StartsWith("ISO_B6", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.IsoB6;
            if (value.StartsWith("ISO_B7", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.IsoB7;
            if (value.StartsWith("ISO_B8", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.IsoB8;
            if (value.StartsWith("ISO_B9", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.IsoB9;
            if (value.StartsWith("ISO_C0", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.IsoC0;
            if (value.StartsWith("ISO_C1_", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.IsoC1;
            if (value.StartsWith("ISO_C10", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.IsoC10;
            if (value.StartsWith("ISO_C2", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.IsoC2;
            if (value.StartsWith("ISO_C3", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.IsoC3;
            if (value.StartsWith("ISO_C4", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.IsoC4;
            if (value.StartsWith("ISO_C5", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.IsoC5;
            if (value.StartsWith("ISO_C6", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.IsoC6;
            if (value.StartsWith("ISO_C7", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.IsoC7;
            if (value.StartsWith("ISO_C8", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.IsoC8;
            if (value.StartsWith("ISO_C9", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.IsoC9;
            //JIS
            if (value.StartsWith("JIS_B0", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.JisB0;
            if (value.StartsWith("JIS_B1_", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.JisB1;
            if (value.StartsWith("JIS_B10", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.JisB10;
            if (value.StartsWith("JIS_B2", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.JisB2;
            if (value.StartsWith("JIS_B3", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.JisB3;
            if (value.StartsWith("JIS_B4", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.JisB4;
            if (value.StartsWith("JIS_B5", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.JisB5;
            if (value.StartsWith("JIS_B6", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.JisB6;
            if (value.StartsWith("JIS_B7", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.JisB7;
            if (value.StartsWith("JIS_B8", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.JisB8;
            if (value.StartsWith("JIS_B9", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.JisB9;
            if (value.StartsWith("JIS_EXEC", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.JisExec;
            //JPN
            if (value.StartsWith("JPN_CHOU2", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.JpnChou2;
            if (value.StartsWith("JPN_CHOU3", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.JpnChou3;
            if (value.StartsWith("JPN_CHOU4", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.JpnChou4;
            if (value.StartsWith("JPN_HAGAKI", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.JpnHagaki;
            if (value.StartsWith("JPN_KAHU", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.JpnKahu;
            if (value.StartsWith("JPN_KAKU2", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.JpnKaku2;
            if (value.StartsWith("JPN_OUFUKU", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.JpnOufuku;
            if (value.StartsWith("JPN_YOU4", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.JpnYou4;

            //NA - ANSI
            if (value.StartsWith("NA_FOOLSCAP", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.NaFoolscap;
            if (value.StartsWith("NA_GOVT_LETTER", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.NaGovtLetter;
            if (value.StartsWith("NA_FOOLSCAP", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.NaFoolscap;
            if (value.StartsWith("NA_FOOLSCAP", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.NaFoolscap;
            if (value.StartsWith("NA_FOOLSCAP", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.NaFoolscap;
            if (value.StartsWith("NA_INDEX_3X5", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.NaIndex3x5;
            if (value.StartsWith("NA_INDEX_4X6", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.NaIndex4x6;
            if (value.StartsWith("NA_INDEX_5X8", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.NaIndex5x8;
            if (value.StartsWith("NA_JUNIOR_LEGAL", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.NaJuniorLegal;
            if (value.StartsWith("NA_LEDGER", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.NaLedger;
            if (value.StartsWith("NA_LEGAL", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.NaLegal;
            if (value.StartsWith("NA_LETTER", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.NaLetter;
            if (value.StartsWith("NA_MONARCH", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.NaMonarch;
            if (value.StartsWith("NA_QUARTO", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.NaQuarto;
            if (value.StartsWith("NA_TABLOID", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.NaTabloid;
            if (value.StartsWith("OM_DAI_PA_KAI", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.OmDaiPaKai;
            if (value.StartsWith("OM_JUURO_KU_KAI", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.OmJuuroKuKai;
            if (value.StartsWith("OM_PA_KAI", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.OmPaKai;
            // PRC_1_ keeps its underscore so prc_10 keywords reach their own entry; PRC_16K does
            // not start with PRC_1_ either.
            if (value.StartsWith("PRC_1_", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.Prc1;
            if (value.StartsWith("PRC_10", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.Prc10;
            if (value.StartsWith("PRC_16K", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.Prc16k;
            if (value.StartsWith("PRC_2", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.Prc2;
            if (value.StartsWith("PRC_3", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.Prc3;
            if (value.StartsWith("PRC_4", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.Prc4;
            if (value.StartsWith("PRC_5", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.Prc5;
            if (value.StartsWith("PRC_6", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.Prc6;
            if (value.StartsWith("PRC_7", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.Prc7;
            if (value.StartsWith("PRC_8", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.Prc8;
            if (value.StartsWith("PRC_9", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.Prc9;
            if (value.StartsWith("ROC_16K", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.Roc16k;
            if (value.StartsWith("ROC_8K", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.Roc8k;
            //Unknown
            if (value.StartsWith("UNKNOWN_LANDSCAPE", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.UnknownLandscape;
            if (value.StartsWith("UNKNOWN_PORTRAIT", StringComparison.OrdinalIgnoreCase)) return PrintAttributes.MediaSize.UnknownPortrait;

            // Null makes the caller use the keyword's size part as the label.
            return null;
        }
    }
}
