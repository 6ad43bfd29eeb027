/*
 * Tests IppClient against a one-shot HTTP listener on the loopback interface. The listener decodes
 * the client's IPP request and encodes its reply with the library's own formatters. A test can
 * therefore check both what the client sent and how it reads the answer. Separate cases cover an
 * error status raised as IppResponseException and a cancelled post reported as a timeout status.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Evritro.Printing.Ipp;
using Evritro.Printing.Ipp.ActionMessages;
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Extensions;
using Evritro.Printing.Ipp.Formatters.Protocol;
using Evritro.Printing.Ipp.Message;
using Evritro.Printing.Ipp.Standard.PrinterDescription;
using Microsoft.Extensions.Logging.Abstractions;

namespace Evritro.Printing.Ipp.Tests
{
    public class IppClientTests
    {
        /// <summary>
        /// Serves one IPP request on 127.0.0.1: the request is read and answered with the
        /// library's own binary formatters.
        /// </summary>
        private static async Task<(T Result, IppRequestMessage Request)> ServeOnceAsync<T>(
            Func<IppRequestMessage, IppResponseMessage> answer, Func<IppClient, Uri, Task<T>> call)
        {
            // Binding to port 0 lets the OS choose a free port. The probe is stopped at once so
            // HttpListener can listen on that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            using var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            // The server side runs alongside the call and handles exactly one request. Closing the
            // response ends the body the client is reading.
            var served = Task.Run(async () =>
            {
                var context = await listener.GetContextAsync();
                var request = await new IppRequestMessageFormatter().ReadAsync(context.Request.InputStream);
                context.Response.ContentType = "application/ipp";
                await new IppResponseMessageFormatter().WriteAsync(context.Response.OutputStream, answer(request));
                context.Response.Close();
                return request;
            });

            using var http = new HttpClient();
            var client = new IppClient(http, NullLogger<IppClient>.Instance);
            var result = await call(client, new Uri($"ipp://127.0.0.1:{port}/ipp/print"));
            // Awaiting served returns the decoded request. If the client never sends one,
            // GetContextAsync never completes and neither does this await.
            return (result, await served);
        }

        [Fact]
        public async Task GetPrinterAttributesReadsTheServedAttributes()
        {
            // The response is built from the incoming request and holds one printer attribute. The
            // client asks only for printer-location, which must show up in requested-attributes.
            var (response, request) = await ServeOnceAsync(
                r => r.CreateResponse().AddString(IppAttributeTag.Printer, "printer-location", IppAttributeTag.TextWithoutLanguage, "Floor 3"),
                (client, uri) => client.GetPrinterAttributesAsync(new GetPrinterAttributesRequest { PrinterUri = uri }, default, "printer-location"));

            Assert.Equal(IppOperation.GetPrinterAttributes, request.OperationId);
            Assert.Equal("printer-location", request.Attributes.FindAttribute("requested-attributes").Values[0].ToString());
            Assert.Equal("Floor 3", response.Attributes.GetPrinterLocation().Location);
        }

        [Fact]
        public async Task ErrorStatusIsThrownWithItsCode()
        {
            // The call itself is Assert.ThrowsAsync, so the caught IppResponseException comes back
            // as the Result of ServeOnceAsync.
            var (error, _) = await ServeOnceAsync(
                r => r.CreateResponse().SetStatus(IppStatusCode.ClientErrorNotFound, "No such job"),
                (client, uri) => Assert.ThrowsAsync<IppResponseException>(() =>
                    client.CancelJobAsync(new CancelJobRequest { PrinterUri = uri, JobId = 12 })));

            Assert.Equal(IppStatusCode.ClientErrorNotFound, error.StatusCode);
            Assert.Equal("No such job", error.Message);
        }

        [Fact]
        public async Task CancelledPostIsReportedAsTimeout()
        {
            using var http = new HttpClient();
            var request = IppRequestMessage.Create(new Version(1, 1), IppOperation.GetPrinterAttributes);

            // The token is cancelled before the call starts. PostAsync returns a response carrying
            // ClientErrorTimeout instead of throwing.
            var response = await new IppClient(http, NullLogger<IppClient>.Instance)
                .PostAsync(new Uri("http://127.0.0.1:9/ipp/print"), request, cancellationToken: new CancellationToken(true));

            Assert.Equal(IppStatusCode.ClientErrorTimeout, response.StatusCode);
        }
    }
}
