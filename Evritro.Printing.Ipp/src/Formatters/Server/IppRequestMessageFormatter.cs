/*
 * Reads and writes IPP request messages in the token text form of the base formatter. ReadAsync
 * treats the tokens as directives, setting version, operation and request ID on the message and
 * building attributes under the current GROUP. Each ATTR takes its first value at once, and each
 * following comma adds one more. Reading stops at END or end of input, and MaxIppMessageSize is
 * enforced as it goes. WriteAsync emits the three header lines and then the attributes through
 * WriteAttributesAsync.
 */
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Attribute.Extensions;
using Evritro.Printing.Ipp.Attribute.Value;
using Evritro.Printing.Ipp.Message;
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Evritro.Printing.Ipp.Formatters.Server
{
    public class IppRequestMessageFormatter : IppMessageFormatter, IIppMessageReader<IppRequestMessage>, IIppMessageWriter<IppRequestMessage>
    {
        public async Task<IppRequestMessage> ReadAsync(Stream stream, CancellationToken cancellationToken = default)
        {
            IppRequestMessage request = new IppRequestMessage();
            StreamContext streamContext = new StreamContext { Stream = stream };
            // Holds the group given by the last GROUP directive; attributes read before any GROUP
            // get tag 0.
            IppAttributeTag groupTag = 0;
            // Holds the attribute that a following comma extends; GROUP clears it, so a comma
            // cannot add to an attribute of an earlier group.
            IppAttribute ippAttribute = null;

            string value;
            while ((value = await ReadTokenAsync(streamContext, cancellationToken)) != null)
            {
                // The directive checks are independent ifs, and a token that matches none of them
                // is passed over without error.
                if (value == "VERSION")
                {
                    string versionValue;
                    if ((versionValue = await ReadTokenAsync(streamContext, cancellationToken)) == null)
                        throw new IppException($"Missing VERSION value on line {streamContext.LineNumber}");
                    // Version.Parse needs at least major and minor, e.g. "2.0", and throws on a
                    // lone "2" or on text.
                    request.Version = Version.Parse(versionValue);
                }

                if (value == "OPERATION")
                {
                    string opValue;
                    if ((opValue = await ReadTokenAsync(streamContext, cancellationToken)) == null)
                        throw new IppException($"Missing OPERATION value on line {streamContext.LineNumber}");

                    if (opValue.TryGetEnumFromName<IppOperation>(out IppOperation opEnum))
                    {
                        request.OperationId = opEnum;
                    }
                    else
                    {
                        throw new IppException($"Bad OPERATION '{opValue}'  value on line {streamContext.LineNumber}");
                    }
                }

                if (value == "REQUEST-ID")
                {
                    string reqIdValue;
                    if ((reqIdValue = await ReadTokenAsync(streamContext, cancellationToken)) == null)
                        throw new IppException($"Missing REQUEST-ID value on line {streamContext.LineNumber}");
                    // Convert.ToInt32 throws FormatException on a non-numeric token.
                    request.RequestId = Convert.ToInt32(reqIdValue);
                }

                if (value == "GROUP")
                {
                    string groupValue;
                    if ((groupValue = await ReadTokenAsync(streamContext, cancellationToken)) == null)
                        throw new IppException($"Missing GROUP tag on line {streamContext.LineNumber}");
                    groupTag = groupValue.AttributeTagFrom();
                    if (!groupTag.IsGroup())
                        throw new IppException($"Bad GROUP tag '{groupValue}' on line {streamContext.LineNumber}");
                    ippAttribute = null;
                }

                if (value == "ATTR")
                {
                    string tagValue;
                    if ((tagValue = await ReadTokenAsync(streamContext, cancellationToken)) == null)
                        throw new IppException($"Missing ATTR tag on line {streamContext.LineNumber}");

                    IppAttributeTag tag = tagValue.AttributeTagFrom();
                    if (tag < IppAttributeTag.UnsupportedValue)
                        throw new IppException($"Bad ATTR tag '{tagValue}' on line {streamContext.LineNumber}");

                    string name;
                    if ((name = await ReadTokenAsync(streamContext, cancellationToken)) == null)
                        throw new IppException($"Missing ATTR name on line {streamContext.LineNumber}");

                    ippAttribute = tag == IppAttributeTag.BeginCollection
                                       ? new Collection(groupTag, name)
                                       : new IppAttribute(groupTag, tag, name);

                    // The first value is read right away; further values arrive through commas.
                    ippAttribute = await ReadAttributeValueAsync(streamContext, ippAttribute, ippAttribute.GroupTag, ippAttribute.Tag, cancellationToken);

                    request.Attributes.Add(ippAttribute);
                }

                if (value == "END")
                    break;

                if (ippAttribute != null && value == ",")
                    ippAttribute = await ReadAttributeValueAsync(streamContext, ippAttribute, ippAttribute.GroupTag, ippAttribute.Tag, cancellationToken);

                // Position is read after every directive, so a stream that cannot seek throws
                // NotSupportedException here. Only going past the limit throws: with
                // MaxIppMessageSize 1000, a position of 1000 passes, while 1012 throws with
                // Allowed 1000 and Consumed 1012.
                if (stream.Position > MaxIppMessageSize)
                    throw new IppRequestMessageFormatterException(request, IppStatusCode.ClientErrorRequestEntityTooLarge, "IPP request message exceeded maximum allowed size")
                    {
                        Allowed = MaxIppMessageSize,
                        Consumed = stream.Position
                    };
            }

            return request;
        }

        public async Task WriteAsync(Stream stream, IppRequestMessage message, CancellationToken cancellationToken = default)
        {
            // The header goes through its own writer, which is disposed and so flushed before
            // WriteAttributesAsync opens a second writer on the same still-open stream; this keeps
            // the header text ahead of the attributes.
            using (var writer = new StreamWriter(stream, new UTF8Encoding(false), 4096, true))
            {
                // ToString(2) writes only major and minor, e.g. "2.0", which the reader's
                // Version.Parse accepts.
                await writer.WriteLineAsync($"VERSION {message.Version.ToString(2)}");
                await writer.WriteLineAsync($"OPERATION {message.OperationId.GetDisplayName()}");
                await writer.WriteLineAsync($"REQUEST-ID {message.RequestId}");
            }

            // Write the attributes
            await WriteAttributesAsync(stream, message.Attributes, cancellationToken);
        }

        public override string MediaType { get; } = "application/vnd.pups.ipp.text";
    }
}
