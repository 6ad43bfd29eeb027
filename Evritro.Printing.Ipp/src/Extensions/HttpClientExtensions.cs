using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Evritro.Printing.Ipp.Extensions
{
    public static class HttpClientExtensions
    {
        /// <param name="client">The client used to get</param>
        /// <param name="requestUri">The Uri to send the request to</param>
        /// <param name="cancellationToken">A token to cancel the request</param>
        public static Task<T> GetJsonAsync<T>(this HttpClient client,
            Uri requestUri,
            CancellationToken cancellationToken = default(CancellationToken),
            HttpCompletionOption completionOption = HttpCompletionOption.ResponseContentRead)
        {
            // The HTTP status is not checked, so an error body is parsed as JSON too.
            return ReceiveJson<T>(client.GetAsync(requestUri, completionOption, cancellationToken));
        }

        /// <param name="client">The client used to get</param>
        /// <param name="requestUri">The Uri to send the request to</param>
        /// <param name="cancellationToken">A token to cancel the request</param>
        public static Task<T> GetJsonAsync<T>(this HttpClient client,
            string requestUri,
            CancellationToken cancellationToken = default(CancellationToken),
            HttpCompletionOption completionOption = HttpCompletionOption.ResponseContentRead)
        {
            // A relative string only works if the client has a base address.
            return ReceiveJson<T>(client.GetAsync(new Uri(requestUri, UriKind.RelativeOrAbsolute), completionOption, cancellationToken));
        }

        /// <summary>
        /// Disposes the response and its stream after reading; a null response gives default(T)
        /// without reading.
        /// </summary>
        public static async Task<T> ReceiveJson<T>(this Task<HttpResponseMessage> response)
        {
            using (var resp = await response.ConfigureAwait(false))
            {
                if (resp == null)
                    return default(T);

                using (var stream = await resp.Content.ReadAsStreamAsync().ConfigureAwait(false))
                {
                    // A new default serializer is used, so converters and settings set up
                    // elsewhere do not apply here.
                    var serializer = new JsonSerializer();
                    using (var sr = new StreamReader(stream))
                    using (var reader = new JsonTextReader(sr))
                        return serializer.Deserialize<T>(reader);
                }
            }
        }
    }
}
