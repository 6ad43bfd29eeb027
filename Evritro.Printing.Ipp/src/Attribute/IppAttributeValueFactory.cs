/*
 * Turns a value tag and its raw bytes into a typed attribute value. A static map pairs each known
 * tag with the constructor of its value type. CreateAttributeValue looks the tag up and calls that
 * constructor with the bytes, or wraps the bytes in UnknownAttributeTag when the tag is not in the
 * map. Several tags are also mapped to UnknownAttributeTag on purpose, so both paths keep the tag
 * and the bytes together. The map is built once and is only read after that.
 */
using System;
using System.Collections.Generic;
using Evritro.Printing.Ipp.Attribute.Value;
using Range = Evritro.Printing.Ipp.Attribute.Value.Range;

namespace Evritro.Printing.Ipp.Attribute
{
    /// <summary>
    /// The class holds no state besides the map, so callers need no instance and no setup before
    /// calling CreateAttributeValue.
    /// </summary>
    public static class IppAttributeValueFactory
    {
        /// <summary>
        /// Maps each value tag to the type that decodes its bytes; tags not listed fall through to
        /// UnknownAttributeTag.
        /// </summary>
        private static readonly IDictionary<IppAttributeTag, Func<byte[], IIppAttributeValue>> ValueFactory =
            new Dictionary<IppAttributeTag, Func<byte[], IIppAttributeValue>>
            {
                {IppAttributeTag.Integer, (a) => new Integer(a)},
                {IppAttributeTag.Enum, (a) => new Value.Enum(a)},
                {IppAttributeTag.Boolean, (a) => new Value.Boolean(a)},

                {IppAttributeTag.TextWithoutLanguage, (a) => new Text(a)},
                {IppAttributeTag.NameWithoutLanguage, (a) => new Name(a)},
                {IppAttributeTag.ReservedString, (a) => new ReservedString(a)},
                {IppAttributeTag.Keyword, (a) => new Keyword(a)},

                {IppAttributeTag.Uri, (a) => new Value.Uri(a)},
                {IppAttributeTag.UriScheme, (a) => new UriScheme(a)},
                {IppAttributeTag.Charset, (a) => new Charset(a)},
                {IppAttributeTag.NaturalLanguage, (a) => new Language(a)},
                {IppAttributeTag.MimeMediaType, (a) => new Mimetype(a)},

                {IppAttributeTag.TextWithLanguage, (a) => new TextWithLanguage(a)},
                {IppAttributeTag.NameWithLanguage, (a) => new NameWithLanguage(a)},

                {IppAttributeTag.Date, (a) => new Date(a)},
                {IppAttributeTag.Resolution, (a) => new Resolution(a)},
                {IppAttributeTag.RangeOfInteger, (a) => new Range(a)},
                {IppAttributeTag.OctetString, (a) => new OctetString(a)},

                // Unsupported attribute tags we fall back to 'unknown'

                {
                    IppAttributeTag.Reserved,
                    (a) => new UnknownAttributeTag(IppAttributeTag.Reserved, a)
                },
                {
                    IppAttributeTag.Default,
                    (a) => new UnknownAttributeTag(IppAttributeTag.Default, a)
                },
                {
                    IppAttributeTag.Unknown,
                    (a) => new UnknownAttributeTag(IppAttributeTag.Unknown, a)
                },
                {
                    IppAttributeTag.NoValue,
                    (a) => new UnknownAttributeTag(IppAttributeTag.NoValue, a)
                },
                {
                    IppAttributeTag.ReservedA,
                    (a) => new UnknownAttributeTag(IppAttributeTag.ReservedA, a)
                },
                {
                    IppAttributeTag.ReservedB,
                    (a) => new UnknownAttributeTag(IppAttributeTag.ReservedB, a)
                },
                {
                    IppAttributeTag.UnsupportedValue,
                    (a) => new UnknownAttributeTag(IppAttributeTag.UnsupportedValue, a)
                }
            };

        /// <summary>
        /// The array is passed on here without being copied; OctetString, for one, copies it in its
        /// own constructor.
        /// </summary>
        internal static IIppAttributeValue CreateAttributeValue(IppAttributeTag tag, byte[] value)
        {
            // Null data gives no value instead of an exception.
            if (value == null)
                return null;

            // For example, tag Keyword finds the Keyword constructor and the bytes come back as a
            // Keyword value, while NoValue also finds an entry but still yields
            // UnknownAttributeTag.
            if (ValueFactory.TryGetValue(tag, out var used))
                return used(value);

            // Any tag missing from the map keeps its raw bytes in UnknownAttributeTag, so decoding
            // never fails on an unfamiliar tag.
            var unknown = new UnknownAttributeTag(tag, value);
            // The result keeps the original tag, so callers can still tell unmapped tags apart
            // from one another.
            return unknown;
        }
    }
}
