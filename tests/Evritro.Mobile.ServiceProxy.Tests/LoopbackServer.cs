/*
 * Serves HTTP on a free loopback port, one request at a time, from a background task. Each
 * request's method, path and query, Authorization header and body are recorded before the reply
 * function runs, so a reply can depend on the request and tests can inspect Requests afterwards.
 * Dispose closes the listener, which ends the serving loop.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Evritro.Mobile.ServiceProxy.Tests;

/// <summary>
/// Stands in for the cloud on 127.0.0.1: records every request and answers it with the test's reply.
/// </summary>
public sealed class LoopbackServer : IDisposable
{
    public record Received(string Method, string PathAndQuery, string Authorization, byte[] Body)
    {
        /// <summary>
        /// Decodes the body as UTF-8, so form and JSON bodies can be checked as text.
        /// </summary>
        public string Text => Encoding.UTF8.GetString(Body);
    }

    public record Reply(int Status, string ContentType, byte[] Body);

    private readonly HttpListener _listener = new();
    private readonly Func<Received, Reply> _reply;
    private readonly List<Received> _requests = new();

    public LoopbackServer(Func<Received, Reply> reply)
    {
        _reply = reply;
        // Port 0 lets the operating system pick a free port; the probe is stopped so HttpListener
        // can bind that port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        BaseAddress = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}";
        probe.Stop();
        _listener.Prefixes.Add(BaseAddress + "/");
        _listener.Start();
        // Serving runs in the background; the constructor returns once the listener has started.
        _ = Task.Run(ServeAsync);
    }

    public string BaseAddress { get; }

    public IReadOnlyList<Received> Requests
    {
        // Returns a copy taken under the lock, so callers can enumerate it while the serving task
        // keeps adding.
        get { lock (_requests) return _requests.ToList(); }
    }

    public static Reply Json(int status, string json) => new(status, "application/json", Encoding.UTF8.GetBytes(json));

    private async Task ServeAsync()
    {
        while (true)
        {
            HttpListenerContext context;
            try
            {
                context = await _listener.GetContextAsync();
            }
            catch (Exception)
            {
                // GetContextAsync fails once Dispose has closed the listener; returning ends the
                // loop.
                return;
            }

            using var body = new MemoryStream();
            await context.Request.InputStream.CopyToAsync(body);
            // Authorization is null when the request carries no such header.
            var received = new Received(context.Request.HttpMethod, context.Request.Url!.PathAndQuery,
                context.Request.Headers["Authorization"], body.ToArray());
            lock (_requests) _requests.Add(received);

            var reply = _reply(received);
            context.Response.StatusCode = reply.Status;
            context.Response.ContentType = reply.ContentType;
            await context.Response.OutputStream.WriteAsync(reply.Body);
            context.Response.Close();
        }
    }

    public void Dispose() => _listener.Close();
}
