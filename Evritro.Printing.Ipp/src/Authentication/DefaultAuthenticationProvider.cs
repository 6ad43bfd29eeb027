/*
 * Supplies no credentials: the header task is already complete with a null value, and the
 * cancellation token is never read.
 */
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace Evritro.Printing.Ipp.Authentication
{
	public class DefaultAuthenticationProvider : IAuthenticationProvider
    {
        public Task<AuthenticationHeaderValue> GetAuthenticationHeaderAsync(CancellationToken cancellationToken = new CancellationToken()) =>
            Task.FromResult<AuthenticationHeaderValue>(null);
    }
}
