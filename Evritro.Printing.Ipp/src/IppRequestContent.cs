/*
 * Wraps an IPP request message as HTTP content whose body the given writer produces, with
 * Content-Type taken from the writer's media type. A message without a data stream is serialized
 * once into a memory buffer when its length is computed, and that buffer is replayed on send; a
 * message with data is written straight to the connection.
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
    public class IppRequestContent : HttpContent
    {
        /// <summary>
        /// Gets the reference to the encapsulated IPP request message.
        /// </summary>
        public IppRequestMessage IppRequestMessage { get; }

        /// <summary>
        /// Constructs a new instance of the <see cref="IppRequestContent" /> class.
        /// </summary>
        /// <param name="writer">IPP request writer.</param>
        /// <param name="request">The request instance to post.</param>
        public IppRequestContent(
            IIppMessageWriter<IppRequestMessage> writer,
            IppRequestMessage request)
        {
            _writer = writer ?? throw new ArgumentNullException(nameof(writer));
            IppRequestMessage = request
                ?? throw new ArgumentNullException(nameof(request));

            Headers.ContentType = MediaTypeHeaderValue.Parse(writer.MediaType);
        }

        protected override async Task SerializeToStreamAsync(
            Stream stream,
            TransportContext context)
        {
            // Rewinding is needed because writing left the buffer's position at its end, and
            // copying the buffer avoids running the writer a second time.
            if (_memoryStream != null)
            {
                _memoryStream.Position = 0;
                await _memoryStream.CopyToAsync(stream);
                return;
            }
            await _writer.WriteAsync(stream, IppRequestMessage);
        }

        protected override bool TryComputeLength(out long length)
        {
            // With Data set nothing is buffered, so length is 0 and false tells HttpClient the
            // size is unknown; IppClient sends such requests chunked.
            if (IppRequestMessage.Data == null)
            {
                _writer.WriteAsync(_memoryStream = new MemoryStream(), IppRequestMessage)
                    .ConfigureAwait(false).GetAwaiter().GetResult();
            }
            // After writing, the buffer's position equals the number of bytes written, so 120
            // bytes of encoded message give a Content-Length of 120.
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
        private readonly IIppMessageWriter<IppRequestMessage> _writer;
    }
}
