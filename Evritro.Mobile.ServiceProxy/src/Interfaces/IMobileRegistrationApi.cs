/*
 * Declares one asynchronous call that registers with a server, given a token and server URL.
 */
using Evritro.Mobile.ServiceProxy.Models;

namespace Evritro.Mobile.ServiceProxy.Interfaces
{
    public interface IMobileRegistrationApi
    {
        Task<MobileRegistrationResponse> RegisterAsync(string token, string serverUrl);
    }
}
