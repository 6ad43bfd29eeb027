/*
 * Reads and writes IPP responses in binary form. ReadAsync reads the version, a 16-bit status code
 * and a 32-bit request id, then reads one tag byte at a time until the end-of-attributes tag,
 * keeping the current group and the previous attribute between calls to ReadAttributeAsync. It
 * leaves the rest of the stream as the message's Data. WriteAsync builds the header and attributes
 * in a memory buffer, writes them in one call, then writes the response data after them.
 */
using Evritro.Printing.Ipp.Attribute;
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using Evritro.Printing.Ipp.Message;
using Evritro.Printing.Ipp.Attribute.Extensions;
using Evritro.Printing.Ipp.Formatters.Extensions;

namespace Evritro.Printing.Ipp.Formatters.Protocol
{
    public class IppResponseMessageFormatter : IppMessageFormatter, IIppMessageReader<IppResponseMessage>, IIppMessageWriter<IppResponseMessage>
    {
        public override string MediaType { get; } = "application/ipp";

        public async Task<IppResponseMessage> ReadAsync(Stream stream, CancellationToken cancellationToken = default)
        {
            using (var reader = new BinaryReaderAsync(stream, new UTF8Encoding(), true))
            {
                IppResponseMessage message = new IppResponseMessage();
                message.Version                                  = await reader.ReadVersionAsync(cancellationToken);
                message.StatusCode                               = (IppStatusCode)await reader.ReadInt16Async(cancellationToken);
                message.RequestId                                = await reader.ReadInt32Async(cancellationToken);

                // groupTag tracks the current group; lastAttribute is the result of the previous
                // ReadAttributeAsync call, passed back into the next one and cleared at each group
                // tag.
                IppAttributeTag groupTag = 0;
                IppAttribute    lastAttribute   = null;
                var             tag             = (IppAttributeTag)await reader.ReadByteAsync(cancellationToken);
                
                while (tag != IppAttributeTag.EndOfAttributes)
                {
                    if (tag.IsGroup())
                    {
                        // A repeat of the current group tag adds IppAttribute.Separator, so
                        // back-to-back groups of the same kind stay apart in the flat Attributes
                        // list.
                        if (groupTag == tag)
                        {
                            message.Attributes.Add(IppAttribute.Separator);
                        }

                        groupTag      = tag;
                        lastAttribute = null;
                        tag           = (IppAttributeTag)await reader.ReadByteAsync(cancellationToken);
                        // Two group tags in a row mean the first group is empty; an attribute
                        // holding only that group tag records it, and the loop restarts with the
                        // tag already read.
                        if (tag.IsGroup())
                        {
                            message.Attributes.Add(new IppAttribute(groupTag));
                            continue;
                        }
                    }

                    // A Zero tag is skipped: the next byte is read as the attribute's tag, then
                    // read with no previous attribute and a default group, and the result is not
                    // kept as lastAttribute.
                    if (tag == IppAttributeTag.Zero)
                    {
                        tag = (IppAttributeTag)await reader.ReadByteAsync(cancellationToken);
                        await ReadAttributeAsync(message.Attributes, null, default, tag, reader, cancellationToken);
                        tag = (IppAttributeTag)await reader.ReadByteAsync(cancellationToken);
                        continue;
                    }
                    
                    lastAttribute = await ReadAttributeAsync(message.Attributes, lastAttribute, groupTag, tag, reader, cancellationToken);
                    tag = (IppAttributeTag)await reader.ReadByteAsync(cancellationToken);
                }

                // The base stream, now positioned just past the end-of-attributes byte, becomes
                // the message body.
                message.Data = reader.BaseStream;
                return message;
            }
        }

        public async Task WriteAsync(Stream stream, IppResponseMessage message, CancellationToken cancellationToken = default)
        {
            using (var ms = new MemoryStream())
            {

                using (var bw = new BinaryWriterAsync(ms, new UTF8Encoding(), true))
                {
                    await bw.WriteVersionAsync(message.Version, cancellationToken);
                    await bw.WriteAsync((short)message.StatusCode, cancellationToken);
                    await bw.WriteAsync(message.RequestId, cancellationToken);

                    IppAttributeTag lastGroup = default;

                    foreach (var attrib in message.Attributes)
                    {
                        // Entries whose group or value tag is Zero are not written but still set
                        // lastGroup; for example, such an entry between two attributes of one
                        // group makes the second write its group tag again, starting a new group.
                        if (attrib.GroupTag != IppAttributeTag.Zero && attrib.ValueTag() != IppAttributeTag.Zero)
                        {
                            if (lastGroup != attrib.GroupTag)
                            {
                                await bw.WriteAsync((byte) attrib.GroupTag, cancellationToken);
                                lastGroup = attrib.GroupTag;
                            }
                            await WriteAttributeAsync(ms, attrib, cancellationToken);
                        }
                        else
                        {
                            lastGroup = attrib.GroupTag;
                        }
                    }

                    // The end tag marks where the attributes stop and any data begins.
                    await bw.WriteAsync((byte) IppAttributeTag.EndOfAttributes, cancellationToken);
                }

                var bytes = ms.ToArray();
                await stream.WriteAsync(bytes, 0, bytes.Length, cancellationToken);
            }

            // Without a callback, readable Data is copied after the attributes; the callback is
            // stored on the message and stays set after this call.
            if(message.WriteResponseData == null && message.Data != null && message.Data.CanRead)
                message.WriteResponseData = outputStream => message.Data.CopyToAsync(outputStream);

            if(message.WriteResponseData != null)
                await message.WriteResponseData(stream);


        }

    }
}
