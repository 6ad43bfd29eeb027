/*
 * Wraps an IPP response message as HTTP content written by the supplied writer, with Content-Type
 * taken from the writer's media type. A response without a data stream is serialized once into
 * memory when its length is requested, so a Content-Length can be sent, and the buffer is reused
 * at send time; a response with data is written directly to the output stream.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Evritro.Printing.Ipp.Formatters;
using Evritro.Printing.Ipp.Message;

namespace Evritro.Printing.Ipp
{
    public class IppResponseContent : HttpContent
    {
        /// <summary>
        /// Gets the reference to the encapsulated IPP response message.
        /// </summary>
        public IppResponseMessage IppResponseMessage { get; }

        /// <summary>
        /// Constructs a new instance of the <see cref="IppResponseContent" /> class.
        /// </summary>
        /// <param name="writer">IPP response writer.</param>
        /// <param name="response">The response message instance to post.</param>
        public IppResponseContent(
            IIppMessageWriter<IppResponseMessage> writer,
            IppResponseMessage response)
        {
            _writer = writer ?? throw new ArgumentNullException(nameof(writer));
            IppResponseMessage = response
                ?? throw new ArgumentNullException(nameof(response));

            Headers.ContentType = MediaTypeHeaderValue.Parse(writer.MediaType);
        }

        protected override async Task SerializeToStreamAsync(
            Stream stream,
            TransportContext context)
        {
            // Rewind first, since writing into the buffer left its position at the end; replaying
            // the buffer keeps the writer from serializing the response twice.
            if (_memoryStream != null)
            {
                _memoryStream.Position = 0;
                await _memoryStream.CopyToAsync(stream);
                return;
            }
            await _writer.WriteAsync(stream, IppResponseMessage);
        }

        protected override bool TryComputeLength(out long length)
        {
            // A response carrying Data is not buffered, so length stays 0 and false marks its size
            // as unknown.
            if (IppResponseMessage.Data == null)
            {
                _writer.WriteAsync(_memoryStream = new MemoryStream(), IppResponseMessage)
                    .ConfigureAwait(false).GetAwaiter().GetResult();
            }
            // The buffer's position after writing is the number of bytes written.
            length = _memoryStream == null ? 0 : _memoryStream.Position;
            return length > 0;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _memoryStream = null;
            }

            base.Dispose(disposing);
        }

        private MemoryStream _memoryStream;
        private readonly IIppMessageWriter<IppResponseMessage> _writer;
    }
}
