/*
 * Round-trip tests of the request and response formatters. Each test builds a message in memory,
 * writes it to a MemoryStream, rewinds and reads it back, then checks that header fields,
 * attributes and payload survive. The request test also compares raw header bytes and writes the
 * same message twice to show the output repeats. The response test covers multi-value attributes,
 * an enum, an integer and a collection with named members.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Evritro.Printing.Ipp;
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Attribute.Extensions;
using Evritro.Printing.Ipp.Attribute.Value;
using Evritro.Printing.Ipp.Constants;
using Evritro.Printing.Ipp.Extensions;
using Evritro.Printing.Ipp.Formatters.Protocol;
using Evritro.Printing.Ipp.Message;
using Evritro.Printing.Ipp.Standard.Operation;
using Evritro.Printing.Ipp.Standard.PrinterDescription;
using Evritro.Printing.Ipp.Standard.PrinterStatus;

namespace Evritro.Printing.Ipp.Tests
{
    public class ProtocolFormatterTests
    {
        [Fact]
        public async Task PrintJobRequestWithDocumentIsReadBack()
        {
            // Payload that is compared byte for byte, at the end, against whatever follows the
            // attribute section in the written stream.
            var document = new byte[] { 0x25, 0x50, 0x44, 0x46, 0x0A, 0x00, 0xFF };
            // Request id 42 later shows up as the four header bytes 0, 0, 0, 42.
            var request = IppRequestMessage.Create(CompatibilityVersion.CompatibilityVersion20, IppOperation.PrintJob, 42)
                .WithPrinterUri(new PrinterUri(new System.Uri("ipp://printer.example/ipp/print")))
                .WithRequestingUserName(new RequestingUserName("alice"))
                .WithAttribute(new IppAttribute(IppAttributeTag.Job, IppAttributeTag.Integer, "copies", 2));
            // The document rides on the message itself rather than being passed to WriteAsync.
            request.Data = new MemoryStream(document);
            var formatter = new IppRequestMessageFormatter();

            var first = new MemoryStream();
            await formatter.WriteAsync(first, request);
            // The document stays with the message, so a retried request sends it again.
            var second = new MemoryStream();
            await formatter.WriteAsync(second, request);
            // If the first write left the document stream at its end, the second output would lack
            // the payload and differ from the first.
            Assert.Equal(first.ToArray(), second.ToArray());
            // RFC 8010: version 2.0, operation-id 0x0002, request-id 42, operation-attributes-tag.
            Assert.Equal(new byte[] { 2, 0, 0, 2, 0, 0, 0, 42, 1 }, first.ToArray().Take(9));

            // Rewind so ReadAsync starts at the version bytes rather than past the end of the
            // data.
            first.Position = 0;
            var read = await formatter.ReadAsync(first);
            // ReadAsync is expected to stop right after the attributes, so copying the remainder
            // yields just the document checked at the end.
            var rest = new MemoryStream();
            await first.CopyToAsync(rest);

            Assert.Equal(new Version(2, 0), read.Version);
            Assert.Equal(IppOperation.PrintJob, read.OperationId);
            Assert.Equal(42, read.RequestId);
            // The group and value-tag filters make the lookup fail unless printer-uri came back as
            // an operation attribute of URI type.
            Assert.Equal("ipp://printer.example/ipp/print", read.Attributes.FindAttribute("printer-uri", IppAttributeTag.Operation, IppAttributeTag.Uri).GetValueAt<Attribute.Value.Uri>(0).Value);
            Assert.Equal("alice", read.Attributes.FindAttribute("requesting-user-name").GetValueAt<Name>(0).Value);
            // The test never adds a charset, yet the first attribute read back must be a Charset
            // of "utf-8".
            Assert.Equal("utf-8", read.Attributes.First().GetValueAt<Charset>(0).Value);
            Assert.Equal(2, read.Attributes.FindAttribute("copies", IppAttributeTag.Job, IppAttributeTag.Integer).GetValueAt<Integer>(0).Value);
            Assert.Equal(document, rest.ToArray());
        }

        [Fact]
        public async Task PrinterAttributesResponseWithSetAndCollectionIsReadBack()
        {
            // The response is made from a version 1.1 request with id 7. Its status is never set,
            // yet SuccessfulOk is expected on read-back along with id 7.
            var response = IppRequestMessage.Create(CompatibilityVersion.CompatibilityVersion11, IppOperation.GetPrinterAttributes, 7).CreateResponse()
                .AddString(IppAttributeTag.Printer, "printer-uri-supported", IppAttributeTag.Uri, "ipps://printer.example/ipp/print", "ipp://printer.example/ipp/print")
                .AddString(IppAttributeTag.Printer, "uri-security-supported", IppAttributeTag.Keyword, "tls", "none")
                .AddEnum(IppAttributeTag.Printer, "printer-state", (int)IppPrinterState.Stopped)
                .AddInteger(IppAttributeTag.Printer, "printer-id", 5);
            // A collection whose members each pair a name with a value; read-back checks both
            // member order and each member's value.
            response.Attributes.Add(new Collection(IppAttributeTag.Printer, "media-col-default",
                new MemberName(IppAttributeTag.Printer, "media-size-name", new Keyword("iso_a4_210x297mm")),
                new MemberName(IppAttributeTag.Printer, "media-top-margin", new Integer(423))));
            var formatter = new IppResponseMessageFormatter();

            var stream = new MemoryStream();
            await formatter.WriteAsync(stream, response);
            // Rewind before reading, as in the request test.
            stream.Position = 0;
            var read = await formatter.ReadAsync(stream);

            Assert.Equal(IppStatusCode.SuccessfulOk, read.StatusCode);
            Assert.Equal(7, read.RequestId);
            Assert.Equal(new[] { "ipps://printer.example/ipp/print", "ipp://printer.example/ipp/print" },
                read.Attributes.GetPrinterUriSupported().Supported.Select(u => u.ToString()));
            Assert.Equal(IppPrinterState.Stopped, read.Attributes.GetPrinterState().State);
            // Reading the printer's id leaves it in the printer group.
            Assert.Equal(5, read.Attributes.GetPrinterId().Id);
            // Checked after GetPrinterId, so the lookup is shown not to remove the attribute.
            Assert.NotNull(read.Attributes.FindAttribute("printer-id", IppAttributeTag.Printer));
            var media = Assert.IsType<Collection>(read.Attributes.FindAttribute("media-col-default", IppAttributeTag.Printer));
            var members = media.Values.OfType<MemberName>().ToArray();
            Assert.Equal(new[] { "media-size-name", "media-top-margin" }, members.Select(m => m.Name));
            Assert.Equal("iso_a4_210x297mm", members[0].GetValueAt<Keyword>(0).Value);
            Assert.Equal(423, members[1].GetValueAt<Integer>(0).Value);
        }
    }
}
