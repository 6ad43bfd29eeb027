/*
 * Reads and writes IPP attributes in their binary form, where each attribute is a tag byte, a
 * length-prefixed name and a length-prefixed value, and a record with an empty name adds another
 * value to the attribute before it. ReadAttributeAsync builds one top-level attribute, including
 * nested collections, using an explicit stack rather than recursion. WriteAttributeAsync and
 * WriteAttributeValueAsync call each other to write nested collections, and
 * WriteAttributeNameAsync and WriteLengthAndDataAsync produce every length-prefixed field.
 * Subclasses supply only the media type.
 */
using Evritro.Printing.Ipp.Attribute.Extensions;
using Evritro.Printing.Ipp.Attribute.Value;
using Range = Evritro.Printing.Ipp.Attribute.Value.Range;
using Evritro.Printing.Ipp.Formatters.Extensions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Evritro.Printing.Ipp.Formatters.Protocol
{
    /// <summary>
    /// Base for the message formatters; the shown read and write helpers are static and keep no
    /// state between calls.
    /// </summary>
    public abstract class IppMessageFormatter
    {
        /// <summary>
        /// Defaults to the largest long value.
        /// </summary>
        public long MaxIppMessageSize { get; set; } = long.MaxValue;

        public abstract string MediaType { get; }

        /// <summary>
        /// The caller has already read the first tag byte and passes it as valueTag; the method
        /// reads further tag bytes itself only while inside a collection, so a plain attribute
        /// returns after one name/value pair. It returns the last attribute that was added or
        /// extended at the top level, so the caller can attach later additional values to it.
        /// </summary>
        protected static async Task<Attribute.IppAttribute> ReadAttributeAsync(ICollection<Attribute.IppAttribute> collection, Attribute.IppAttribute current, IppAttributeTag groupTag, IppAttributeTag valueTag, BinaryReaderAsync reader, CancellationToken cancellationToken)
        {
            // Each frame saves the outer list and outer current attribute to restore on
            // EndCollection, plus the open collection attribute and the list gathering its
            // members.
            Stack<(ICollection<Attribute.IppAttribute> Collection, Attribute.IppAttribute Current, Attribute.IppAttribute Attribute, List<Attribute.IppAttribute> Members)> parents =
                new Stack<(ICollection<Attribute.IppAttribute> Collection, Attribute.IppAttribute Current, Attribute.IppAttribute Attribute, List<Attribute.IppAttribute> Members)>();

            while(true)
            {
                byte[] nameBytes = await reader.ReadAttributeNameAsync(cancellationToken);
                byte[] valueBytes = await reader.ReadAttributeValueAsync(cancellationToken);

                Attribute.IppAttribute attribute = Attribute.IppAttributeFactory.CreateAttribute(groupTag, valueTag, nameBytes, valueBytes);

                // Opening a collection redirects later attributes into a fresh member list until
                // the matching EndCollection pops this frame.
                if(valueTag == IppAttributeTag.BegCollection)
                {
                    List<Attribute.IppAttribute> memberAttributeList = new List<Attribute.IppAttribute>();

                    parents.Push((collection, current, attribute, memberAttributeList));

                    collection = memberAttributeList;
                    current = attribute;
                }
                else if(valueTag == IppAttributeTag.MemberAttrName)
                {
                    collection.Add(attribute);
                    current = attribute;
                }
                else if(current != null && string.IsNullOrWhiteSpace(attribute.Name))
                {
                    current.Add(attribute.Values);
                }
                else
                {
                    collection.Add(attribute);
                    current = attribute;
                }

                // Runs after every record: at top level it returns at once; inside a collection it
                // reads the next tag, breaking out to read an ordinary record or closing one or
                // more collections in a row.
                while(true)
                {
                    if(parents.Count == 0)
                    {
                        return current;
                    }

                    // Example: inside "media-col" a MemberAttrName tag breaks out, its record
                    // joins the member list, an unnamed keyword record is merged into it, and the
                    // following EndCollection tag pops the frame.
                    valueTag = (IppAttributeTag)await reader.ReadByteAsync(cancellationToken);

                    if(valueTag != IppAttributeTag.EndCollection)
                    {
                        break;
                    }

                    var parent = parents.Pop();

                    // The collected members become the values of the collection attribute itself.
                    parent.Attribute.Add(parent.Members.OfType<Attribute.IIppAttributeValue>().ToArray());

                    collection = parent.Collection;
                    current = parent.Current;

                    //Stupid CUPS doesn't null terminate the name attribute, so we will handle "Additional Values" based on them not have names
                    if(current != null && string.IsNullOrWhiteSpace(parent.Attribute.Name))
                    {
                        current.Add(new Attribute.IIppAttributeValue[] { parent.Attribute });
                    }
                    else
                    {
                        collection.Add(parent.Attribute);
                        current = parent.Attribute;
                    }

                    //read EndCollection name and value
                    await reader.ReadAttributeNameAsync(cancellationToken);
                    await reader.ReadAttributeValueAsync(cancellationToken);
                }
            }
        }

        /// <summary>
        /// A complete closing record: one tag byte followed by a zero name length and a zero value
        /// length, each two bytes.
        /// </summary>
        private static readonly byte[] EndCollection = new byte[] { 0x37, 0x00, 0x00, 0x00, 0x00 };
        /// <summary>
        /// A two-byte zero length, used for an empty name or an empty value.
        /// </summary>
        private static readonly byte[] NoData = new byte[] { 0, 0 };

        /// <summary>
        /// Writes one attribute with its tag, name and all values, recursing for collection
        /// members.
        /// </summary>
        public static async Task WriteAttributeAsync(Stream stream, Attribute.IppAttribute attribute, CancellationToken cancellationToken)
        {
            if(attribute.Tag == IppAttributeTag.BegCollection)
            {
                // When every value is itself a collection, each is written as its own begin/end
                // block; with no values at all, nothing is written.
                if(attribute.Values.All(v => v.Tag == attribute.Tag))
                {
                    string name = attribute.Name;

                    foreach(Attribute.Value.Collection attributeValue in attribute.Values.OfType<Attribute.Value.Collection>())
                    {
                        await stream.WriteByteAsync((byte)attribute.Tag, cancellationToken);
                        await WriteAttributeNameAsync(stream, name, cancellationToken);
                        await stream.WriteAsync(NoData, 0, NoData.Length, cancellationToken);
                        await WriteAttributeAdditionalValuesAsync(stream, attributeValue.Values, cancellationToken);
                        await stream.WriteAsync(EndCollection, 0, EndCollection.Length, cancellationToken);

                        // Only the first block carries the name; later blocks get an empty name,
                        // so a reader treats them as further values of the same attribute.
                        name = null;
                    }
                }
                else
                {
                    await stream.WriteByteAsync((byte)attribute.Tag, cancellationToken);
                    await WriteAttributeNameAsync(stream, attribute.Name, cancellationToken);
                    await stream.WriteAsync(NoData, 0, NoData.Length, cancellationToken);
                    await WriteAttributeAdditionalValuesAsync(stream, attribute.Values, cancellationToken);
                    await stream.WriteAsync(EndCollection, 0, EndCollection.Length, cancellationToken);
                }
            }
            else if(attribute.Tag == IppAttributeTag.MemberAttrName)
            {
                // A member record has an empty name and carries the member's name in its value
                // field, with the member's own values following as unnamed records.
                await stream.WriteByteAsync((byte)attribute.Tag, cancellationToken);
                await WriteAttributeNameAsync(stream, (string)null, cancellationToken);
                await WriteAttributeNameAsync(stream, attribute.Name, cancellationToken);

                // Use ValueTag
                if(attribute.ValueTag() == IppAttributeTag.BegCollection)
                {
                    foreach(Attribute.IppAttribute attributeValue in attribute.Values.OfType<Attribute.IppAttribute>())
                    {
                        await WriteAttributeAsync(stream, attributeValue, cancellationToken);
                    }
                }
                else
                {
                    await WriteAttributeAdditionalValuesAsync(stream, attribute.Values, cancellationToken);
                }
            }
            else
            {
                // The first value is written with the attribute's tag and name; any remaining
                // values follow as unnamed records.
                await WriteAttributeWithOneValueAsync(stream, attribute, cancellationToken);

                await WriteAttributeAdditionalValuesAsync(stream, attribute.Values?.Skip(1), cancellationToken);
            }
        }

        private static async Task WriteAttributeWithOneValueAsync(Stream stream, Attribute.IppAttribute attribute, CancellationToken cancellationToken)
        {
            await stream.WriteByteAsync((byte)attribute.Tag, cancellationToken);
            await WriteAttributeNameAsync(stream, attribute.Name, cancellationToken);
            await WriteAttributeValueAsync(stream, attribute.Values?.FirstOrDefault(), cancellationToken);
        }

        /// <summary>
        /// Writes exactly two length bytes taken from the short-cast length, then the data bytes.
        /// </summary>
        private static async Task WriteLengthAndDataAsync(Stream stream, byte[] data, CancellationToken cancellationToken)
        {
            // The length is limitted at 2 bytes (short)

            await stream.WriteAsync(ByteTool.GetRawBytes(BitConverter.GetBytes((short)data.Length)), 0, 2, cancellationToken);
            await stream.WriteAsync(data, 0, data.Length, cancellationToken);
        }

        /// <summary>
        /// A null sequence writes nothing.
        /// </summary>
        private static async Task WriteAttributeAdditionalValuesAsync(Stream stream, IEnumerable<Attribute.IIppAttributeValue> attributeValues, CancellationToken cancellationToken)
        {
            if(attributeValues != null)
            {
                foreach(Attribute.IIppAttributeValue attributeValue in attributeValues)
                {
                    // Collection and member values go through WriteAttributeValueAsync, which
                    // writes their own tag and name when the value is an attribute; other values
                    // get their own tag and an empty name here.
                    if(attributeValue.Tag == IppAttributeTag.BegCollection)
                    {
                        await WriteAttributeValueAsync(stream, attributeValue, cancellationToken);
                    }
                    else if(attributeValue.Tag == IppAttributeTag.MemberAttrName)
                    {
                        await WriteAttributeValueAsync(stream, attributeValue, cancellationToken);
                    }
                    else
                    {
                        await stream.WriteByteAsync((byte)attributeValue.Tag, cancellationToken);
                        await WriteAttributeNameAsync(stream, (string)null, cancellationToken);
                        await WriteAttributeValueAsync(stream, attributeValue, cancellationToken);
                    }
                }
            }
        }

        private static async Task WriteAttributeNameAsync(Stream stream, string name, CancellationToken cancellationToken)
        {
            // An empty name is written as a zero length, which is the marker that
            // ReadAttributeAsync uses to detect additional values.
            if(string.IsNullOrWhiteSpace(name))
            {
                await stream.WriteAsync(NoData, 0, NoData.Length, cancellationToken);
            }
            else
            {
                // The name is encoded as UTF-8 and its byte count is used as the length prefix.
                await WriteLengthAndDataAsync(stream, System.Text.Encoding.UTF8.GetBytes(name), cancellationToken);
            }
        }

        private static async Task WriteAttributeValueAsync(Stream stream, Attribute.IIppAttributeValue value, CancellationToken cancellationToken)
        {
            // A missing value is written as a zero length, so the record stays well formed.
            if(value == null)
            {
                await stream.WriteAsync(NoData, 0, NoData.Length, cancellationToken);
                return;
            }

            // Each value type provides its own encoded bytes; a value that matches no case writes
            // nothing.
            switch(value)
            {
                case Integer v:
                    await WriteLengthAndDataAsync(stream, v.GetDataBytes(), cancellationToken);
                    break;

                case Attribute.Value.Boolean v:
                    await WriteLengthAndDataAsync(stream, v.GetDataBytes(), cancellationToken);
                    break;

                case Text v:
                    await WriteLengthAndDataAsync(stream, v.GetDataBytes(), cancellationToken);
                    break;

                case TextWithLanguage v:
                    await WriteLengthAndDataAsync(stream, v.GetDataBytes(), cancellationToken);
                    break;

                case OctetString v:
                    await WriteLengthAndDataAsync(stream, v.GetDataBytes(), cancellationToken);
                    break;

                case UnknownAttributeTag v:
                    await WriteLengthAndDataAsync(stream, v.GetDataBytes(), cancellationToken);
                    break;

                case Range v:
                    await WriteLengthAndDataAsync(stream, v.GetDataBytes(), cancellationToken);
                    break;

                case Resolution v:
                    await WriteLengthAndDataAsync(stream, v.GetDataBytes(), cancellationToken);
                    break;

                case Date v:
                    await WriteLengthAndDataAsync(stream, v.GetDataBytes(), cancellationToken);
                    break;

                // An attribute stored as a value, such as a collection member, is written as a
                // complete record with its own tag and name.
                case Attribute.IppAttribute v:
                    await WriteAttributeAsync(stream, v, cancellationToken);
                    break;
            }
        }
    }
}
