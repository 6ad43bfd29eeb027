/*
 * Reads and writes IPP attributes as text made of whitespace-separated tokens, with GROUP, ATTR
 * and MEMBER directives, braces around collections and commas between values. A StreamContext
 * carries the stream, a line count for error messages and a one-byte pushback through every read.
 * ReadTokenAsync yields tokens, ReadAttributeValueAsync turns one value token into attribute
 * values, and ReadCollectionAttributeAsync calls it for each brace-enclosed member. Writing runs
 * the other way: WriteAttributesAsync emits a GROUP line whenever the group changes and hands each
 * attribute to writers that recurse with a growing indent.
 */
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Attribute.Extensions;
using Evritro.Printing.Ipp.Attribute.Value;
using Evritro.Printing.Ipp.Formatters.Extensions;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Evritro.Printing.Ipp.Formatters.Server
{
    public abstract class IppMessageFormatter
    {
        public abstract string MediaType { get; }
        protected class StreamContext
        {
            public Stream Stream { get; set; }
            public int LineNumber { get; set; }
            public int? LastByteRead { get; set; }
        }
        /// <summary>
        /// Returns the pushed-back byte first and clears it in the finally block, so that byte is
        /// handed out once; otherwise it reads the next byte from the stream, where -1 marks the
        /// end.
        /// </summary>
        private static async Task<int> ReadByteAsync(StreamContext streamContext, CancellationToken cancellationToken)
        {
            if (streamContext.LastByteRead.HasValue)
            {
                try
                {
                    return streamContext.LastByteRead.Value;
                }
                finally
                {
                    streamContext.LastByteRead = null;
                }
            }
            return await streamContext.Stream.ReadByteAsync(cancellationToken);
        }
        protected static async Task<string> ReadTokenAsync(StreamContext streamContext, CancellationToken cancellationToken = default)
        {
            StringBuilder stringBuilder = new StringBuilder();
            int b;

            // Skips leading whitespace and comments until the first byte of a token; if the stream
            // runs out first, b is -1 and the method returns null.
            while ((b = await ReadByteAsync(streamContext, cancellationToken)) != -1)
            {
                if (char.IsWhiteSpace((char)b))
                {
                    if (b == '\n')
                    {
                        streamContext.LineNumber++;
                    }
                    continue;
                }


                // A comment is skipped up to its newline, and the skip loop then carries on with
                // the following bytes.
                if (b == '#')
                {
                    while ((b = await ReadByteAsync(streamContext, cancellationToken)) != -1)
                    {
                        if (b == '\n')
                            break;
                        streamContext.LineNumber++;
                    }

                    continue;
                }

                break;
            }

            if (b == -1)
                return null;

            // Holds the opening quote byte while inside a quoted token, or 0 outside quotes;
            // inside quotes, whitespace, '#', braces and commas are kept as text.
            var quote = 0;

            do
            {
                if (b == '\n')
                    streamContext.LineNumber++;

                if (b == quote || (quote == 0 && b < 0x80 && char.IsWhiteSpace((char)b)))
                    break;

                if (quote == 0)
                {
                    if (b == '\'' || b == '"')
                    {
                        quote = b;
                        // In a do-while, continue jumps to the loop condition, so the opening
                        // quote is dropped and the next byte is read.
                        continue;
                    }
                }

                if (quote == 0 && b == '#')
                {
                    // Pushing the '#' back lets the next ReadTokenAsync call see it and skip the
                    // comment, so "abc#x" gives the token "abc".
                    streamContext.LastByteRead = b;
                    break;
                }

                if (quote == 0)
                {
                    // Braces and commas are tokens of their own: "a,b" gives "a", then the
                    // pushed-back ",", then "b", while a lone "{" is returned at once.
                    if (b == '{' || b == '}' || b == ',')
                    {
                        if (stringBuilder.Length > 0)
                        {
                            streamContext.LastByteRead = b;
                            break;
                        }

                        stringBuilder.Append((char)b);
                        break;
                    }
                }

                // A backslash escapes the next byte both in and out of quotes, so a quote after it
                // is kept as text, and a backslash at the end of input is dropped.
                if (b == '\\')
                {
                    if ((b = await ReadByteAsync(streamContext, cancellationToken)) == -1)
                        break;

                    if (b == '\n')
                        streamContext.LineNumber++;
                }

                // Each byte is cast straight to char here; the collected bytes are decoded as
                // UTF-8 when the token is returned.
                stringBuilder.Append((char)b);
            } while ((b = await ReadByteAsync(streamContext, cancellationToken)) != -1);

            // Latin1.GetBytes maps each 0-255 char back to its byte, so bytes C3 A9 come back as
            // 'é'. An empty token gives "" when a byte ended it, as with a quoted "", and null
            // only when the stream ended first.
            return stringBuilder.Length > 0 ? Encoding.UTF8.GetString(Encoding.Latin1.GetBytes(stringBuilder.ToString())) : (b != -1 ? "" : null);
        }

        /// <summary>
        /// Reads one value token and adds what it parses to current, which is returned. A "{"
        /// starts a nested collection; any other token is parsed by a throwaway IppAttribute built
        /// with the value tag, whose Values are copied. End of input here throws.
        /// </summary>
        protected static async Task<IppAttribute> ReadAttributeValueAsync(StreamContext streamContext, IppAttribute current, IppAttributeTag groupTag, IppAttributeTag valueTag, CancellationToken cancellationToken)
        {
            string value;
            if ((value = await ReadTokenAsync(streamContext, cancellationToken)) == null)
                throw new IppException($"Missing ATTR tag on line {streamContext.LineNumber}");

            if (valueTag == IppAttributeTag.BeginCollection)
            {
                if (value != "{")
                    throw new IppException($"Bad ATTR collection value on line {streamContext.LineNumber}");

                IppAttribute collection = await ReadCollectionAttributeAsync(streamContext, groupTag, cancellationToken);

                // A member or an enclosing collection keeps the nested collection as one value;
                // any other attribute receives the collection's values instead.
                if (current is MemberName)
                {
                    current.Add(collection);
                }
                else if (current is Collection)
                {
                    current.Add(collection);
                }
                else
                {
                    current.Add(collection.Values);
                }
            }
            else
            {
                var attr = new IppAttribute(groupTag, valueTag, current.Name, value);

                if (valueTag != IppAttributeTag.NoValue)
                    current.Add(attr.Values);
            }

            return current;
        }

        /// <summary>
        /// Reads member directives up to the closing "}", since the caller has already taken the
        /// opening "{". If the stream ends first, the members read so far are returned without an
        /// error.
        /// </summary>
        protected static async Task<IppAttribute> ReadCollectionAttributeAsync(StreamContext streamContext, IppAttributeTag groupTag, CancellationToken cancellationToken)
        {
            Collection collection = new Collection(groupTag, "");
            IppAttribute attr = null;
            string value;
            while ((value = await ReadTokenAsync(streamContext, cancellationToken)) != null)
            {
                if (value == "}")
                    break;

                if (value == "MEMBER")
                {
                    string tagName;
                    if ((tagName = await ReadTokenAsync(streamContext, cancellationToken)) == null)
                        throw new IppException($"Missing MEMBER tag on line {streamContext.LineNumber}");

                    IppAttributeTag tag = tagName.AttributeTagFrom();

                    if (tag < IppAttributeTag.UnsupportedValue)
                        throw new IppException($"Bad MEMBER tag '{tagName}' on line {streamContext.LineNumber}");

                    string name;
                    if ((name = await ReadTokenAsync(streamContext, cancellationToken)) == null)
                        throw new IppException($"Missing MEMBER name on line {streamContext.LineNumber}");

                    attr = new MemberName(groupTag, name);
                    attr = await ReadAttributeValueAsync(streamContext, attr, groupTag, tag, cancellationToken);
                    collection.Add(attr);
                }
                else if (attr != null && value == ",")
                {
                    attr = await ReadAttributeValueAsync(streamContext, attr, groupTag, attr.ValueTag(), cancellationToken);
                }
                else
                {
                    throw new IppException($"Unknown directive '{value}' on line {streamContext.LineNumber}");
                }
            }
            return collection;
        }

        /// <summary>
        /// The writer keeps the stream open and writes UTF-8 without a byte order mark; disposing
        /// it flushes the text before the method returns.
        /// </summary>
        public static async Task WriteAttributesAsync(Stream stream, IppAttributeCollection collection, CancellationToken cancellationToken = default)
        {
            using (var writer = new StreamWriter(stream, new UTF8Encoding(false), 4096, true))
            {
                IppAttributeTag lastGroupTag = 0;
                foreach (var attribute in collection)
                {
                    if (!ReferenceEquals(attribute, IppAttribute.Separator))
                    {
                        if (lastGroupTag != attribute.GroupTag)
                        {
                            await writer.WriteLineAsync($"GROUP {attribute.GroupTag.Name()}");
                            lastGroupTag = attribute.GroupTag;
                        }

                        if (attribute.ValueTag() != 0)
                            await WriteAttributeAsync(writer, attribute, 0, cancellationToken);
                    }
                    else
                    {
                        // A separator writes nothing but sets the current group to its own group
                        // tag, so the next attribute emits GROUP only if its group differs from
                        // that.
                        lastGroupTag = attribute.GroupTag;
                    }
                }
            }
        }
        /// <summary>
        /// Writes ATTR at indent 0 and MEMBER deeper, ending the line at the bottom. A collection
        /// that is not a 1setOf gets its tag name, name and a brace block; any other attribute gets
        /// its value tag name, name and comma-separated values.
        /// </summary>
        protected static async Task WriteAttributeAsync(StreamWriter stream, IppAttribute attribute, int indent, CancellationToken cancellationToken)
        {
            if (attribute is Collection collection && !collection.Is1SetOf())
            {
                await stream.WriteAsync($"{"".PadLeft(indent)}{(indent == 0 ? "ATTR" : "MEMBER")} {attribute.TagName()} {attribute.Name}");
                await WriteAttributeCollectionAsync(stream, collection, indent, cancellationToken);
            }
            else
            {
                if (attribute is MemberName)
                    await stream.WriteAsync($"{"".PadLeft(indent)}{(indent == 0 ? "ATTR" : "MEMBER")} {attribute.ValueTag().Name()} {attribute.Name} ");
                else
                    await stream.WriteAsync($"{"".PadLeft(indent)}{(indent == 0 ? "ATTR" : "MEMBER")} {attribute.ValueTag().Name()} {attribute.Name} ");

                await WriteAttributeStringAsync(stream, attribute, indent, cancellationToken);
            }

            await stream.WriteLineAsync("");
        }
        /// <summary>
        /// Starts the block on a new line and writes each nested attribute four spaces further in.
        /// The closing brace gets no newline, so the caller's line end follows it. Values that are
        /// not IppAttribute are skipped.
        /// </summary>
        private static async Task WriteAttributeCollectionAsync(StreamWriter stream, IppAttribute collection, int indent, CancellationToken cancellationToken)
        {
            await stream.WriteLineAsync();
            await stream.WriteLineAsync($"{"".PadLeft(indent)}{{");
            IppAttribute[] values = collection.Values.OfType<IppAttribute>().ToArray();
            foreach (var value in values)
            {
                await WriteAttributeAsync(stream, value, indent + 4, cancellationToken);
            }
            await stream.WriteAsync($"{"".PadLeft(indent)}}}");
        }
        private static async Task WriteAttributeStringAsync(StreamWriter stream, IppAttribute attribute, int indent, CancellationToken cancellationToken)
        {
            IIppAttributeValue[] values = attribute.Values;
            IIppAttributeValue lastValue = values.LastOrDefault();

            foreach (var value in attribute.Values)
            {
                switch (value)
                {
                    case Enum v:
                        await stream.WriteAsync(v.EnumString(attribute));
                        break;
                    case Integer v:
                        await stream.WriteAsync(v.Value.ToString(CultureInfo.InvariantCulture));
                        break;
                    case Boolean v:
                        await stream.WriteAsync(v.Value.ToString(CultureInfo.InvariantCulture).ToLowerInvariant());
                        break;
                    case Range v:
                        await stream.WriteAsync(v.ToString());
                        break;
                    case Resolution v:
                        await stream.WriteAsync(v.ToString());
                        break;
                    case Date v:
                        await stream.WriteAsync(v.ToString());
                        break;
                    case Text v:
                        await stream.WriteAsync(v.ToString().ToLiteral(true));
                        break;
                    case TextWithLanguage v:
                        await stream.WriteAsync(v.ToString().ToLiteral(true));
                        break;
                    case OctetString v:
                        await stream.WriteAsync(v.ToString().ToLiteral(true));
                        break;
                    case UnknownAttributeTag v:
                        await stream.WriteAsync(v.ToString().ToLiteral(true));
                        break;
                    // Collection and MemberName must come before the IppAttribute case, which
                    // would otherwise match them; a member value is written as name= followed by
                    // its own values.
                    case Collection v:
                        await WriteAttributeCollectionAsync(stream, v, indent, cancellationToken);
                        break;
                    case MemberName v:
                        await stream.WriteAsync($"{v.Name}=");
                        await WriteAttributeStringAsync(stream, v, indent, cancellationToken);
                        break;

                    case IppAttribute v:
                        await WriteAttributeStringAsync(stream, v, indent, cancellationToken);
                        break;
                }

                if (!ReferenceEquals(value, lastValue))
                    await stream.WriteAsync(",");
            }
        }

        /// <summary>
        /// Byte limit checked by the request reader against the stream position after each
        /// directive; the default long.MaxValue leaves size unbounded.
        /// </summary>
        public long MaxIppMessageSize { get; set; } = long.MaxValue;
    }
}
