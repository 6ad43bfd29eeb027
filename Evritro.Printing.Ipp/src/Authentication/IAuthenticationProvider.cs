/*
 * Supplies the HTTP authentication header for a request asynchronously, with optional
 * cancellation.
 */
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace Evritro.Printing.Ipp.Authentication
{
    public interface IAuthenticationProvider
    {
        Task<AuthenticationHeaderValue> GetAuthenticationHeaderAsync(CancellationToken cancellationToken = default);
    }
}
