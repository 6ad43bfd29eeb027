/*
 * Writes a request message as test-tool text by passing only message.Attributes to the base
 * writer. Version, OperationId, RequestId and Data do not appear in the output.
 */
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Message;

namespace Evritro.Printing.Ipp.Formatters.TestTool
{
    public class IppRequestMessageFormatter : IppMessageFormatter, IIppMessageWriter<IppRequestMessage>
    {
        public Task WriteAsync(Stream stream, IppRequestMessage message, CancellationToken cancellationToken = default)
        {
            return WriteAttributesAsync(stream, message.Attributes, cancellationToken);
        }

        public override string MediaType { get; } = "application/vnd.pups.ipp.test";
    }
}
