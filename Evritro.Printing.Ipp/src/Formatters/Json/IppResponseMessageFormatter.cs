/*
 * Serializes an IppResponseMessage as JSON with Newtonsoft.Json, using two custom converters for
 * the message and its attributes, and writes UTF-8 text to the caller's stream.
 */
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Evritro.Printing.Ipp.Formatters.Json.Internals;
using Evritro.Printing.Ipp.Message;

namespace Evritro.Printing.Ipp.Formatters.Json
{
    public class IppResponseMessageFormatter: IIppMessageWriter<IppResponseMessage>
    {
        public string MediaType { get; } = "application/vnd.pups.ipp.json";
        public Task WriteAsync(Stream stream, IppResponseMessage message, CancellationToken cancellationToken = default)
        {

            // The last argument leaves the caller's stream open after the writers are disposed;
            // 1024 is the writer's buffer size.
            using (var writer = new StreamWriter(stream, System.Text.Encoding.UTF8, 1024, true))
            using (var jsonWriter = new JsonTextWriter(writer))
            {
                var serializer = new JsonSerializer();
                serializer.Converters.Add(new IppResponseMessageConverter());
                serializer.Converters.Add(new IppAttributeConverter());

                serializer.Serialize(jsonWriter, message);
                // Flushes the JSON into the stream before the writers are disposed.
                jsonWriter.Flush();
            }
            // The writing is synchronous, so an already completed task is returned and the
            // cancellation token is not checked.
            return Task.CompletedTask;
        }
    }
}
