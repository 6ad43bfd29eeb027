/*
 * Sends an IPP request as one chain of three steps. The request goes to the logger, then the
 * client posts it to the printer URI, and the response from the post goes to the logger before the
 * task completes.
 */
using Microsoft.Extensions.Logging;
using Evritro.Printing.Ipp.Authentication;
using Evritro.Printing.Ipp.Message;
using Evritro.Printing.Ipp.Standard.Operation;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Evritro.Printing.Ipp.Extensions
{
    public static partial class IppClientExtensions
    {
        /// <summary>
        /// Logs the request, posts it to the printer URI and logs the response.
        /// </summary>
        private static Task<IppResponseMessage> PostWithLoggingAsync(IppRequestMessage request, IppClient client, PrinterUri printerUri, IAuthenticationProvider authenticationProvider, ILogger logger, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Only the post receives the cancellation token; the two logging steps get none.
            return request
                .StartAsync(r => logger.LogRequestAsync(r))
                .ThenAsync(r => client.PostAsync((Uri)printerUri, r, authenticationProvider, cancellationToken: cancellationToken))
                .ThenAsync(r => logger.LogResponseAsync(r));
        }
    }
}
