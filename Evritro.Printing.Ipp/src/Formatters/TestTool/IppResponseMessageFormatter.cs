/*
 * Response counterpart of the request formatter, reporting the same MediaType string. Only
 * message.Attributes are written; StatusCode, Version, RequestId and Data are left out.
 */
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Formatters;
using Evritro.Printing.Ipp.Message;

namespace Evritro.Printing.Ipp.Formatters.TestTool
{
    public class IppResponseMessageFormatter : IppMessageFormatter, IIppMessageWriter<IppResponseMessage>
    {
        public Task WriteAsync(Stream stream, IppResponseMessage message, CancellationToken cancellationToken = default)
        {
            return WriteAttributesAsync(stream, message.Attributes, cancellationToken);
        }

        public override string MediaType { get; } = "application/vnd.pups.ipp.test";
    }
}
