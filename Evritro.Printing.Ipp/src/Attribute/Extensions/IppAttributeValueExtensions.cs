/*
 * Converts enumerated attribute values between their integer form and display text, picking the
 * mapping from the attribute name. EnumString either casts the integer to a typed enum and asks
 * GetDisplayName for its text, with Unknown as the fallback, or indexes a keyword table shifted by
 * 3. FromNamedEnum runs the other way, using TryGetEnumFromName or a table search plus 3, and
 * returns the number as decimal text. Text only converts back when both switches list the same
 * attribute name.
 */
using Evritro.Printing.Ipp.Attribute.Value;
using System;

namespace Evritro.Printing.Ipp.Attribute.Extensions
{
    /// <summary>
    /// Converts enumerated attribute values to and from their text names, picking the enum type
    /// from the attribute name.
    /// </summary>
    public static class IppAttributeValueExtensions
    {
        /// <summary>
        /// Only the attribute's name is read here; the number to convert comes from value, so the
        /// two arguments can come from different places.
        /// </summary>
        public static string EnumString(this Value.Enum value, IppAttribute attribute)
        {
            // The casts below accept any int, so a number that no enum member holds still reaches
            // the typed EnumString and gets its text from the Unknown fallback.
            var i = value.Value;
            // The name is compared in lowercase, so matching ignores case. Names not listed fall
            // through to the plain number.
            switch(attribute.Name.ToLowerInvariant())
            {
                case "document-state":
                    // Each typed cast selects one of the private EnumString overloads further down
                    // rather than recursing into this method.
                    return EnumString((IppDocumentState)i);
                case "finishings":
                case "finishings-actual":
                case "finishings-default":
                case "finishings-ready":
                case "finishings-supported":
                case "job-finishings":
                case "job-finishings-default":
                case "job-finishings-supported":
                    return EnumString((IppFinishings)i);
                case "job-collation-type":
                case "job-collation-type-actual":
                case "job-collation-type-default":
                case "job-collation-type-supported":
                    // These keyword tables begin at enum value 3, so value 3 maps to index 0. For
                    // example, 5 maps to index 2, and values outside the table print as numbers.
                    return (i >= 3) && (i < (3 + IppConstants.IppJobCollationTypes.Length)) ? IppConstants.IppJobCollationTypes[i - 3] : Unknown(value.Value);
                case "job-state":
                    return EnumString((IppJobState)i);
                case "operations-supported":
                    return EnumString((IppOperation) i);
                case "orientation-supported":
                case "orientation-requested":
                case "orientation-requested-actual":
                case "orientation-requested-default":
                case "orientation-requested-supported":
                    // Uses the same shift by 3 as collation types. For example, 4 gives index 1,
                    // while 2 is below the range and prints as "2".
                    return (i >= 3) && (i < (3 + IppConstants.IppOrientationRequested.Length)) ? IppConstants.IppOrientationRequested[i - 3] : Unknown(value.Value);
                case "print-quality":
                case "print-quality-actual":
                case "print-quality-default":
                case "print-quality-supported":
                    // Print qualities keep the same shift, so a table entry at index k stands for
                    // the enum value k + 3.
                    return (i >= 3) && (i < (3 + IppConstants.IppPrintQualities.Length)) ? IppConstants.IppPrintQualities[i - 3] : Unknown(value.Value);
                case "printer-state":
                    return EnumString((IppPrinterState)i);
                case "resource-state":
                    return EnumString((IppResourceState)i);
                case "system-state":
                    return EnumString((IppSystemState)i);
            }
            
            // Reached for every attribute name not listed in the switch, so such values always
            // print as plain decimal numbers.
            return Unknown(value.Value);
        }

        /// <summary>
        /// Reverse of EnumString: a known name becomes its number as text, and any unmatched value
        /// is returned unchanged.
        /// </summary>
        public static string FromNamedEnum(this string value, string name)
        {
            // Only the attribute name is lowercased; value keeps its case and is passed to the
            // lookups unchanged.
            switch (name.ToLowerInvariant())
            {
                case "document-state":
                    // The result is the number as text, for example "3", not an int, so the caller
                    // still has to parse it.
                    if (value.TryGetEnumFromName(out IppDocumentState docState))
                        return $"{(int)docState}";
                    break;
                case "finishings":
                case "finishings-actual":
                case "finishings-default":
                case "finishings-ready":
                case "finishings-supported":
                case "job-finishings":
                case "job-finishings-default":
                case "job-finishings-supported":
                    if (value.TryGetEnumFromName(out IppFinishings finishings))
                        return $"{(int)finishings}";
                    break;
                case "job-collation-type":
                case "job-collation-type-actual":
                case "job-collation-type-default":
                case "job-collation-type-supported":
                    // The == comparison is ordinal and case-sensitive. A match at index j adds 3
                    // back, so index 2 gives "5", the inverse of the EnumString lookup.
                    var j = Array.FindIndex(IppConstants.IppJobCollationTypes, v => v == value);
                    if (j != -1)
                        return $"{j + 3}";
                    break;
                case "job-state":
                    if (value.TryGetEnumFromName(out IppJobState jobState))
                        return $"{(int)jobState}";
                    break;
                case "operations-supported":
                    if (value.TryGetEnumFromName(out IppOperation ippOperation))
                        return $"{(int)ippOperation}";
                    break;
                // There is no "orientation-supported" case here, so text for that name comes back
                // unchanged even though EnumString converts it.
                case "orientation-requested":
                case "orientation-requested-actual":
                case "orientation-requested-default":
                case "orientation-requested-supported":
                    var o = Array.FindIndex(IppConstants.IppOrientationRequested, v => v == value);
                    if (o != -1)
                        return $"{o + 3}";
                    break;
                case "print-quality":
                case "print-quality-actual":
                case "print-quality-default":
                case "print-quality-supported":
                    var p = Array.FindIndex(IppConstants.IppPrintQualities, v => v == value);
                    if (p != -1)
                        return $"{p + 3}";
                    break;
                case "printer-state":
                    if (value.TryGetEnumFromName(out IppPrinterState printerState))
                        return $"{(int)printerState}";
                    break;
                case "resource-state":
                    if (value.TryGetEnumFromName(out IppResourceState resourceState))
                        return $"{(int)resourceState}";
                    break;
                case "system-state":
                    if (value.TryGetEnumFromName(out IppSystemState systemState))
                        return $"{(int)systemState}";
                    break;
            }
            // Unmatched names and unknown text both fall through, so a value that is already a
            // number passes through untouched.
            return value;
        }

        /// <summary>
        /// These overloads let the typed casts above pick their conversion; each passes the Unknown
        /// method group as the fallback for values without a display name.
        /// </summary>
        private static string EnumString(this IppDocumentState state)
        {
            return state.GetDisplayName(Unknown);
        }

        private static string EnumString(this IppFinishings state)
        {
            return state.GetDisplayName(Unknown);
        }

        private static string EnumString(this IppJobState state)
        {
            return state.GetDisplayName(Unknown);
        }

        private static string EnumString(this IppOperation operation)
        {
            return operation.GetDisplayName(Unknown);
        }

        private static string EnumString(this IppPrinterState state)
        {
            return state.GetDisplayName(Unknown);
        }

        private static string EnumString(this IppResourceState state)
        {
            return state.GetDisplayName(Unknown);
        }

        private static string EnumString(this IppSystemState state)
        {
            return state.GetDisplayName(Unknown);
        }
        
        /// <summary>
        /// Fallback text for a value with no known name: the decimal number itself.
        /// </summary>
        private static string Unknown(int value)
        {
            // Shared by the table lookups and the final fallback, so out-of-range values read the
            // same as unlisted names.
            return $"{value}";
        }

        private static string Unknown(System.Enum value)
        {
            // Convert.ToInt32 reads the boxed enum value, giving the same decimal text the int
            // overload would produce.
            return $"{Convert.ToInt32(value)}";
        }
    }
}
