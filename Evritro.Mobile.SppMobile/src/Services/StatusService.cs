/*
 * Reports connectivity: whether a GET to a given URI succeeds, and whether the device currently
 * has internet access.
 */
using Evritro.Mobile.SppMobile.Interfaces;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.Maui.Networking;

namespace Evritro.Mobile.SppMobile.Services
{
    public class StatusService : IStatusService
    {
        private readonly HttpClient _client;

        public StatusService()
        {
            _client = new HttpClient();
        }

        public async Task<bool> ServicesConnectionCheck(string uri)
        {
            try
            {
                // Any exception, such as a DNS or timeout failure, returns false, and only a 2xx
                // status counts as success.
                var response = await _client.GetAsync(uri);
                return response.IsSuccessStatusCode;
            }
            catch
            {
                return false;
            }
        }

        public bool NetworkConnectionCheck()
        {
            return Connectivity.NetworkAccess == NetworkAccess.Internet;
        }
    }
}
