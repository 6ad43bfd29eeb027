/*
 * Turns an IPP attribute into a JSON property for Newtonsoft.Json; reading is not supported. Names
 * are converted from dash-separated form to joined capitalised form. A collection that is not a
 * 1setOf becomes a nested object of its member attributes, and every other attribute goes through
 * WriteAttributeValues. That method writes null when there are no values, an array for several
 * values or a 1setOf, and a bare value otherwise. It chooses the JSON form of each value by its
 * type and recurses into nested collections and members.
 */
using System.Linq;
using Newtonsoft.Json;
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Attribute.Extensions;
using Evritro.Printing.Ipp.Attribute.Value;
using Evritro.Printing.Ipp.Formatters.Extensions;

namespace Evritro.Printing.Ipp.Formatters.Json.Internals
{
    public class IppAttributeConverter : JsonConverter<IppAttribute>
    {
        public override void WriteJson(JsonWriter writer, IppAttribute value, JsonSerializer serializer)
        {
            WriteAttribute(writer, value);
        }

        private void WriteAttribute(JsonWriter writer, IppAttribute attribute)
        {
            writer.WritePropertyName(attribute.Name.DashSeparatedToCamelCase());
            // A collection that is a 1setOf skips this branch, so its values are written as an
            // array with each Collection value as one object.
            if (attribute is Collection collection && !IppAttributeExtensions.Is1SetOf(collection))
            {
                WriteAttributeCollection(writer, attribute);
                return;
            }

            WriteAttributeValues(writer, attribute);
        }

        private void WriteAttributeCollection(JsonWriter writer, IppAttribute collection)
        {
            writer.WriteStartObject();
            // Only values that are attributes become members; values of any other type are left
            // out of the object.
            var members = collection.Values.OfType<IppAttribute>().ToArray();

            foreach (var member in members) WriteAttribute(writer, member);

            writer.WriteEndObject();
        }

        private void WriteAttributeValues(JsonWriter writer, IppAttribute attribute)
        {
            if (attribute.ValueCount() == 0)
            {
                writer.WriteNull();
                return;
            }

            // This test must match the one before WriteEnd below so that the array start and end
            // stay paired; for example, a single non-1setOf value is written bare, and two values
            // become a two-element array.
            if (attribute.ValueCount() > 1 || attribute.Is1SetOf) writer.WriteStartArray();

            foreach (var value in attribute.Values)
                switch (value)
                {
                    case Enum p:
                        writer.WriteValue(p.EnumString(attribute).DashSeparatedToCamelCase());
                        break;
                    case Integer p:
                        writer.WriteValue(p.Value);
                        break;
                    case Boolean p:
                        writer.WriteValue(p.Value);
                        break;
                    case Range p:
                        writer.WriteValue(p.ToString());
                        break;
                    case Resolution p:
                        writer.WriteValue(p.ToString());
                        break;
                    case Date p:
                        writer.WriteValue(p.Value);
                        break;
                    case Keyword p:
                        // Keywords are escaped and also camel-cased like names, while text and
                        // octet strings keep their original case.
                        writer.WriteValue(p.ToString().ToLiteral(false).DashSeparatedToCamelCase());
                        break;
                    case Text p:
                        writer.WriteValue(p.ToString().ToLiteral(false));
                        break;
                    case OctetString p:
                        writer.WriteValue(p.ToString().ToLiteral(false));
                        break;
                    case UnknownAttributeTag p:
                        // A no-value tag writes nothing, so it adds no element to an array; a lone
                        // no-value value is written as null so its property name still has a value.
                        if (p.Tag == IppAttributeTag.NoValue)
                        {
                            if (!(attribute.ValueCount() > 1 || attribute.Is1SetOf)) writer.WriteNull();
                            continue;
                        }
                        writer.WriteValue(p.ToString().ToLiteral(false));
                        break;
                    // Collection and MemberName stay above the IppAttribute case because a switch
                    // takes the first matching pattern, and both are passed where an IppAttribute
                    // is expected.
                    case Collection p:
                        WriteAttributeCollection(writer, p);
                        break;
                    case MemberName p:
                        writer.WritePropertyName(p.Name.DashSeparatedToCamelCase());
                        WriteAttributeValues(writer, p);
                        break;
                    case IppAttribute p:
                        WriteAttribute(writer, p);
                        break;
                }

            if (attribute.ValueCount() > 1 || attribute.Is1SetOf) writer.WriteEnd();
        }

        public override IppAttribute ReadJson(JsonReader reader, System.Type objectType, IppAttribute existingValue,
            bool hasExistingValue, JsonSerializer serializer)
        {
            throw new System.NotSupportedException();
        }
    }
}
