/*
 * Helpers on IppAttributeTag: a group-range check, a check that throws when a tag is not allowed
 * in a context, and conversion between tags and names through IppConstants.IppAttributeTagNames,
 * whose index equals the tag value.
 */
using System;

namespace Evritro.Printing.Ipp.Attribute.Extensions
{
    public static class IppAttributeTagExtensions
    {
        public static bool IsGroup(this IppAttributeTag tag)
        {
            // Group tags are the values 0x01 through 0x0F; 0x00 and anything from 0x10 up are not
            // groups.
            return ((int) tag >= 0x01) && ((int) tag < 0x10);
        }

        public static IppAttributeTag ThrowIfNotSupported(this IppAttributeTag tag, Func<IppAttributeTag, bool> supported)
        {
            if(!supported(tag))
                throw new NotSupportedException($"IPP Attribute tag '{tag}' is not supported in this context.");
            return tag;
        }

        public static string Name(this IppAttributeTag tag)
        {
            // A tag whose value is at or beyond the table length gets "UNKNOWN".
            return (int)tag >= IppConstants.IppAttributeTagNames.Length ? "UNKNOWN" : IppConstants.IppAttributeTagNames[(int)tag];
        }

        public static IppAttributeTag AttributeTagFrom(this string tag)
        {
            // An exact, case-sensitive table match wins, and its index becomes the tag. Otherwise
            // short aliases are matched ignoring case, so any casing of "mimetype" gives
            // MimeMediaType. Text matching neither gives Unknown.
            var index = Array.FindIndex(IppConstants.IppAttributeTagNames, v => v == tag);
            if (index != -1)
                return (IppAttributeTag)index;
            if (StringComparer.OrdinalIgnoreCase.Equals("operation", tag))
                return IppAttributeTag.Operation;
            if (StringComparer.OrdinalIgnoreCase.Equals("job", tag))
                return IppAttributeTag.Job;
            if (StringComparer.OrdinalIgnoreCase.Equals("printer", tag))
                return IppAttributeTag.Printer;
            if (StringComparer.OrdinalIgnoreCase.Equals("subscription", tag))
                return IppAttributeTag.Subscription;
            if (StringComparer.OrdinalIgnoreCase.Equals("event", tag))
                return IppAttributeTag.EventNotification;
            if (StringComparer.OrdinalIgnoreCase.Equals("language", tag))
                return IppAttributeTag.NaturalLanguage;
            if (StringComparer.OrdinalIgnoreCase.Equals("mimetype", tag))
                return IppAttributeTag.MimeMediaType;
            if (StringComparer.OrdinalIgnoreCase.Equals("name", tag))
                return IppAttributeTag.Name;
            if (StringComparer.OrdinalIgnoreCase.Equals("text", tag))
                return IppAttributeTag.Text;
            return IppAttributeTag.Unknown;
        }
    }
}
