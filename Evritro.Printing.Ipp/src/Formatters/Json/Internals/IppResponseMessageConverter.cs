/*
 * Writes an IPP response as one JSON object: version, status code and request id first, then the
 * attribute groups from ChunkByGroupTag under names chosen by group tag. One enumerator is shared
 * by every case of the switch, and each case must advance it or the loop would not end. Operation
 * and unsupported groups become single objects, printer and job groups become arrays, and groups
 * with other tags are skipped. Reading is not supported.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Extensions;
using Evritro.Printing.Ipp.Formatters.Extensions;
using Evritro.Printing.Ipp.Message;

namespace Evritro.Printing.Ipp.Formatters.Json.Internals
{
    internal class IppResponseMessageConverter : JsonConverter<IppResponseMessage>
    {
        public override void WriteJson(JsonWriter writer, IppResponseMessage value, JsonSerializer serializer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("Version");
            writer.WriteValue(value.Version.ToString());
            writer.WritePropertyName("StatusCode");
            writer.WriteValue(value.StatusCode.GetDisplayName().DashSeparatedToCamelCase());
            writer.WritePropertyName("RequestId");
            writer.WriteValue(value.RequestId);
            var enumerator = value.ChunkByGroupTag().GetEnumerator();
            var moveNext = enumerator.MoveNext();
            // moveNext holds the result of the last MoveNext, so the inner loops and the outer
            // loop stop together once the chunks run out.
            while (moveNext)
                switch (enumerator.Current.Key)
                {
                    case IppAttributeTag.OperationAttributes:
                        writer.WritePropertyName("Operation");
                        WriteObject(enumerator.Current, writer, serializer);
                        moveNext = enumerator.MoveNext();
                        break;
                    case IppAttributeTag.PrinterAttributes:
                        writer.WritePropertyName("Printers");
                        writer.WriteStartArray();
                        // This loop consumes every remaining chunk. Later printer groups join the
                        // same array, and chunks of other tags met after this point are passed
                        // over rather than written.
                        while (moveNext)
                        {
                            if (enumerator.Current.Key == IppAttributeTag.PrinterAttributes)
                                WriteObject(enumerator.Current, writer, serializer);

                            moveNext = enumerator.MoveNext();
                        }

                        writer.WriteEnd();
                        break;
                    case IppAttributeTag.JobAttributes:
                        writer.WritePropertyName("Jobs");
                        writer.WriteStartArray();
                        // Follows the same pattern as for printers, gathering all remaining job
                        // groups into the Jobs array.
                        while (moveNext)
                        {
                            if (enumerator.Current.Key == IppAttributeTag.JobAttributes)
                                WriteObject(enumerator.Current, writer, serializer);

                            moveNext = enumerator.MoveNext();
                        }

                        writer.WriteEnd();
                        break;
                    case IppAttributeTag.UnsupportedGroup:
                        writer.WritePropertyName("UnsupportedGroup");
                        WriteObject(enumerator.Current, writer, serializer);
                        moveNext = enumerator.MoveNext();
                        break;
                    default:
                        moveNext = enumerator.MoveNext();
                        break;
                }

            writer.WriteEnd();
        }

        /// <summary>
        /// Writes the optional property name and the start token only the first time it runs, and
        /// returns true so the caller can pass that value back on later calls and to WriteEnd.
        /// </summary>
        private static bool WriteStart(JsonWriter writer, string name, bool hasWrittenStartObject, Action<JsonWriter> start)
        {
            if (hasWrittenStartObject) return hasWrittenStartObject;

            if (!string.IsNullOrWhiteSpace(name))
                writer.WritePropertyName(name);
            start(writer);
            return true;
        }

        private static void WriteEnd(JsonWriter writer, bool hasWrittenStartObject)
        {
            if (hasWrittenStartObject)
                writer.WriteEnd();
        }


        /// <summary>
        /// Each attribute goes through the serializer, which must write a name and value pair, as
        /// IppAttributeConverter does, for the object to be valid JSON.
        /// </summary>
        private static void WriteObject(IEnumerable<IppAttribute> attributes, JsonWriter writer,
            JsonSerializer serializer)
        {
            writer.WriteStartObject();
            foreach (var attr in attributes) serializer.Serialize(writer, attr);

            writer.WriteEnd();
        }

        public override IppResponseMessage ReadJson(JsonReader reader, System.Type objectType,
            IppResponseMessage existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            throw new System.NotSupportedException();
        }
    }
}
