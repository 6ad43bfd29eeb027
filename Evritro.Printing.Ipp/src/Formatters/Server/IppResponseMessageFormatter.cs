/*
 * Reads and writes a line-based text form of an IPP response message. ReadAsync pulls tokens
 * through the base class's ReadTokenAsync and acts on the keywords VERSION, STATUS-CODE,
 * REQUEST-ID, GROUP, ATTR and ",". A GROUP sets the group tag that later ATTR lines use, and the
 * current attribute lets "," lines add more values to it. WriteAsync writes three header lines and
 * then hands the attributes to the base WriteAttributesAsync on the same stream.
 */
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Attribute.Extensions;
using Evritro.Printing.Ipp.Message;
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Evritro.Printing.Ipp.Formatters.Server
{
    /// <summary>
    /// Text form of a response. Unlike requests, END is not recognised, there is no size limit, and
    /// unknown tokens are ignored.
    /// </summary>
    public class IppResponseMessageFormatter : IppMessageFormatter, IIppMessageReader<IppResponseMessage>, IIppMessageWriter<IppResponseMessage>
    {
        /// <summary>
        /// The loop runs until ReadTokenAsync returns null at the end of the stream. Header
        /// keywords may come in any order or repeat, and the last one read wins. A token no branch
        /// matches falls through and is skipped, including a "," seen before any ATTR.
        /// </summary>
        public async Task<IppResponseMessage> ReadAsync(Stream stream, CancellationToken cancellationToken = default)
        {
            IppResponseMessage response = new IppResponseMessage();
            // This one context carries the stream and the line number used in every error message,
            // across all token reads.
            StreamContext streamContext = new StreamContext { Stream = stream };
            // Starts at 0, so an ATTR that comes before any GROUP is built with group tag 0.
            IppAttributeTag groupTag = 0;
            // Holds the attribute that a later "," extends. It is null until the first ATTR and is
            // reset by each GROUP.
            IppAttribute ippAttribute = null;

            string value;
            while ((value = await ReadTokenAsync(streamContext, cancellationToken)) != null)
            {
                if (value == "VERSION")
                {
                    string versionValue;
                    if ((versionValue = await ReadTokenAsync(streamContext, cancellationToken)) == null)
                        throw new IppException($"Missing VERSION value on line {streamContext.LineNumber}");
                    // Version.Parse throws on malformed text. For example, "2.0" gives major 2 and
                    // minor 0, while "2" alone throws.
                    response.Version = Version.Parse(versionValue);
                    continue;
                }

                if (value == "STATUS-CODE")
                {
                    string codeValue = await ReadTokenAsync(streamContext, cancellationToken);
                    if (codeValue == null)
                        throw new IppException($"Missing STATUS-CODE value on line {streamContext.LineNumber}");

                    // An unknown status name throws instead of being ignored, unlike unknown
                    // keyword tokens.
                    if (codeValue.TryGetEnumFromName<IppStatusCode>(out IppStatusCode opEnum))
                    {
                        response.StatusCode = opEnum;
                        continue;
                    }
                    throw new IppException($"Bad STATUS-CODE '{codeValue}'  value on line {streamContext.LineNumber}");
                }

                if (value == "REQUEST-ID")
                {
                    string idValue;
                    if ((idValue = await ReadTokenAsync(streamContext, cancellationToken)) == null)
                        throw new IppException($"Missing REQUEST-ID value on line {streamContext.LineNumber}");
                    // Convert.ToInt32 throws on non-numeric text or a value outside the int range.
                    // For example, "42" gives 42.
                    response.RequestId = Convert.ToInt32(idValue);
                    continue;
                }

                if (value == "GROUP")
                {
                    // Kept before the new tag is read so that a repeated tag can be detected.
                    IppAttributeTag previousGroupTag = groupTag;
                    string groupValue;
                    if ((groupValue = await ReadTokenAsync(streamContext, cancellationToken)) == null)
                        throw new IppException($"Missing GROUP tag on line {streamContext.LineNumber}");
                    groupTag = groupValue.AttributeTagFrom();
                    if (!groupTag.IsGroup())
                        throw new IppException($"Bad GROUP tag '{groupValue}' on line {streamContext.LineNumber}");

                    // A GROUP repeating the previous group's tag adds a Separator, so the writer
                    // prints it as a distinct group again.
                    if (groupTag == previousGroupTag)
                        response.Attributes.Add(IppAttribute.Separator);

                    // Cleared so that a "," after a GROUP line cannot add values to an attribute
                    // from the previous group.
                    ippAttribute = null;
                }
                else if (value == "ATTR")
                {
                    string tagValue;
                    if ((tagValue = await ReadTokenAsync(streamContext, cancellationToken)) == null)
                        throw new IppException($"Missing ATTR tag on line {streamContext.LineNumber}");

                    IppAttributeTag tag = tagValue.AttributeTagFrom();
                    // Tags below IppAttributeTag.UnsupportedValue are rejected, so an ATTR accepts
                    // only tags at or above it.
                    if (tag < IppAttributeTag.UnsupportedValue)
                        throw new IppException($"Bad ATTR tag '{tagValue}' on line {streamContext.LineNumber}");

                    string attrName;
                    if ((attrName = await ReadTokenAsync(streamContext, cancellationToken)) == null)
                        throw new IppException($"Missing ATTR name on line {streamContext.LineNumber}");

                    // Unlike the request reader, a collection ATTR here becomes a plain
                    // IppAttribute, and its parsed collection is added through the non-collection
                    // branch in ReadAttributeValueAsync.
                    ippAttribute = new IppAttribute(groupTag, tag, attrName);

                    // ReadAttributeValueAsync returns the attribute, and the result replaces the
                    // local one. That returned instance is what gets added to the response and
                    // what later "," lines extend.
                    ippAttribute = await ReadAttributeValueAsync(streamContext, ippAttribute, ippAttribute.GroupTag, ippAttribute.Tag, cancellationToken);

                    response.Attributes.Add(ippAttribute);
                }
                else if (ippAttribute != null && value == ",")
                {
                    // A continuation line reads more values with the current attribute's own group
                    // and value tags.
                    ippAttribute = await ReadAttributeValueAsync(streamContext, ippAttribute, ippAttribute.GroupTag, ippAttribute.Tag, cancellationToken);
                }
            }

            // No END keyword is needed, because only the end of the stream ends reading.
            return response;
        }
        /// <summary>
        /// Same layout as the request writer, with STATUS-CODE instead of OPERATION. The header
        /// writer is flushed before the attributes are written.
        /// </summary>
        public async Task WriteAsync(Stream stream, IppResponseMessage message, CancellationToken cancellationToken = default)
        {
            // leaveOpen is true, so disposing this writer leaves the stream open for
            // WriteAttributesAsync. UTF8Encoding(false) writes no byte-order mark.
            using (var writer = new StreamWriter(stream, new UTF8Encoding(false), 4096, true))
            {
                // ToString(2) writes only major and minor, so version 2.0 is written as "2.0".
                await writer.WriteLineAsync($"VERSION {message.Version.ToString(2)}");
                // The status code is written by its display name. ReadAsync accepts it back only
                // if TryGetEnumFromName matches that name.
                await writer.WriteLineAsync($"STATUS-CODE {message.StatusCode.GetDisplayName()}");
                await writer.WriteLineAsync($"REQUEST-ID {message.RequestId}");
            }

            // Write the attributes
            await WriteAttributesAsync(stream, message.Attributes, cancellationToken);
        }

        /// <summary>
        /// The media type this formatter reports for the text form.
        /// </summary>
        public override string MediaType { get; } = "application/vnd.pups.ipp.text";
    }
}
