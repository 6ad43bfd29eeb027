/*
 * Exercises the proxy that ConfigureServiceProxy registers against a LoopbackServer: job listing
 * with names decrypted by a site key, release-all, token refresh after a 401, printer lookup over
 * IPP, and error bodies. Compose fills an in-memory secure storage with the server address,
 * customer id and a token pair, and registers one cloud environment at the same address. Each test
 * creates the server and its reply first, because Compose needs its BaseAddress.
 */
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using Evritro.Mobile.Forms.Core.Interfaces;
using Evritro.Mobile.ServiceProxy.Exceptions;
using Evritro.Mobile.ServiceProxy.Extensions;
using Evritro.Mobile.ServiceProxy.Interfaces;
using Evritro.Printing.Ipp;
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Formatters.Protocol;
using Evritro.Printing.Ipp.Message;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Newtonsoft.Json.Linq;
using static Evritro.Mobile.ServiceProxy.Tests.LoopbackServer;

namespace Evritro.Mobile.ServiceProxy.Tests;

public class ServiceProxyTests
{
    /// <summary>
    /// Static, so all tests in the class share one random id; it is the IV in Encrypt and appears
    /// in request paths.
    /// </summary>
    private static readonly Guid CustomerId = Guid.NewGuid();
    /// <summary>
    /// An instance field, so each test gets fresh storage because xUnit constructs the class once
    /// per test.
    /// </summary>
    private readonly InMemorySecureStorage _storage = new();

    /// <summary>
    /// The proxy as the app composes it, pointed at the loopback server, with a stored token A1/R1.
    /// </summary>
    private ServiceProvider Compose(LoopbackServer server)
    {
        _storage.SetProperty("server", server.BaseAddress);
        _storage.SetProperty("customer_id", CustomerId.ToString());
        _storage.SetProperty("access_token", "A1");
        _storage.SetProperty("refresh_token", "R1");
        _storage.SetProperty("token_type", "Bearer");
        _storage.SetProperty("expires_in", "3600");
        // Stamped with the current UTC time in round-trip "O" format and invariant culture, so it
        // parses back the same under any locale.
        _storage.SetProperty("issued_at", DateTime.UtcNow.ToString("O", CultureInfo.InvariantCulture));

        var services = new ServiceCollection();
        // The open-generic registration gives every ILogger<T> a no-op NullLogger<T>.
        services.AddSingleton(typeof(ILogger<>), typeof(NullLogger<>));
        services.AddSingleton<ISecureStorage>(_storage);
        services.AddSingleton<IApplicationSettings, TestApplicationSettings>();
        services.AddSingleton<IReadOnlyCollection<ICloudEnvironment>>(new ICloudEnvironment[] { new LoopbackCloudEnvironment(server.BaseAddress) });
        services.ConfigureServiceProxy();
        return services.BuildServiceProvider();
    }

    /// <summary>
    /// Encrypts the name with AES using the site key and the customer Guid's 16 bytes as IV, in
    /// .NET's default CBC mode with PKCS7 padding, then Base64-encodes it; the job list test
    /// expects the proxy to reverse this.
    /// </summary>
    private static string Encrypt(byte[] siteKey, string name)
    {
        using var aes = Aes.Create();
        aes.Key = siteKey;
        aes.IV = CustomerId.ToByteArray();
        var plain = Encoding.UTF8.GetBytes(name);
        return Convert.ToBase64String(aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length));
    }

    [Fact]
    public async Task JobList_DecryptsDocumentNamesWithTheSiteKey_NewestFirst()
    {
        // 32 random bytes, so AES-256.
        var siteKey = RandomNumberGenerator.GetBytes(32);
        var jobs = new JArray(
            new JObject { ["Identifier"] = Guid.NewGuid(), ["DocumentName"] = Encrypt(siteKey, "Quarterly report.pdf"), ["SubmittedTime"] = "2024-05-01T09:00:00" },
            new JObject { ["Identifier"] = Guid.NewGuid(), ["DocumentName"] = Encrypt(siteKey, "Boarding pass.pdf"), ["SubmittedTime"] = "2024-05-02T09:00:00", ["AccountName"] = "Sales" });
        using var server = new LoopbackServer(_ => Json(200, new JObject { ["Items"] = jobs, ["Count"] = 2 }.ToString()));
        using var provider = Compose(server);
        // The site key is stored after Compose and before the jobs are fetched.
        _storage.SetProperty("site_key", Convert.ToBase64String(siteKey));

        var result = await provider.GetRequiredService<IMobileDataService>().GetJobsAsync(true);

        // Boarding pass was submitted on 2024-05-02, a day after Quarterly report, so newest-first
        // puts it first; the older job has no AccountName and is expected to read "N/A".
        Assert.Equal(new[] { "Boarding pass.pdf", "Quarterly report.pdf" }, result.Select(j => j.DocumentName));
        Assert.Equal(new[] { "Sales", "N/A" }, result.Select(j => j.AccountName));
        var request = Assert.Single(server.Requests);
        // Passing true appears in the query as "True", the form bool's ToString gives.
        Assert.Equal("/SecurePullPrintMobileDataService/jobs?includeRejectedJobs=True", request.PathAndQuery);
        Assert.Equal("Bearer A1", request.Authorization);
    }

    [Fact]
    public async Task ReleaseAll_PostsThePrinterAndReadsTheRelease()
    {
        var releaseId = Guid.NewGuid();
        // Doubled braces are literal braces in the interpolated string; the reply carries the
        // release Id and Progress with Total 3 and Released 0.
        using var server = new LoopbackServer(_ => Json(200, $"{{\"Id\":\"{releaseId}\",\"Progress\":{{\"Total\":3,\"Released\":0}}}}"));
        using var provider = Compose(server);

        var release = await provider.GetRequiredService<IMobileDataService>().ReleaseAllJobsAsync("printer-7");

        Assert.Equal(releaseId, release.Id);
        Assert.Equal(3, release.Progress.Total);
        // Single with a predicate fails unless the release-all path was requested exactly once.
        var request = Assert.Single(server.Requests, r => r.PathAndQuery.EndsWith("/jobs/Actions/ReleaseAll"));
        Assert.Equal("POST", request.Method);
        // The printer id must arrive in the JSON body under ReleasePrintDevice.
        Assert.Equal("printer-7", (string)JObject.Parse(request.Text)["ReleasePrintDevice"]);
    }

    [Fact]
    public async Task Unauthorized_RefreshesTheTokenOnceAndResends()
    {
        // The token endpoint always issues A2/R2, any other request bearing A2 gets customer
        // settings, and everything else gets 401; the settings call with A1 fails, the refresh
        // with R1 yields A2, and the resend with A2 succeeds.
        using var server = new LoopbackServer(r =>
            r.PathAndQuery.EndsWith("/connect/token") ? Json(200, "{\"access_token\":\"A2\",\"refresh_token\":\"R2\",\"expires_in\":3600,\"token_type\":\"Bearer\"}")
            : r.Authorization == "Bearer A2" ? Json(200, $"{{\"CustomerId\":\"{CustomerId}\"}}")
            : Json(401, "{}"));
        using var provider = Compose(server);

        var settings = await provider.GetRequiredService<IMobileDataService>().GetCustomerSettingsAsync();

        Assert.Equal(CustomerId, settings.CustomerId);
        // Exactly two settings requests, A1 then A2, so the proxy resends once and no more.
        Assert.Equal(new[] { "Bearer A1", "Bearer A2" }, server.Requests.Where(r => r.PathAndQuery.EndsWith("/customersettings")).Select(r => r.Authorization));
        var refresh = Assert.Single(server.Requests, r => r.PathAndQuery.EndsWith("/connect/token"));
        // The refresh goes to the login path for this customer id.
        Assert.Equal($"/login/{CustomerId}/connect/token", refresh.PathAndQuery);
        Assert.Contains("grant_type=refresh_token", refresh.Text);
        Assert.Contains("refresh_token=R1", refresh.Text);
        // The new refresh token is written back to storage.
        Assert.Equal("R2", _storage.GetProperty("refresh_token"));
    }

    [Fact]
    public async Task PrinterLookup_PicksTheAndroidUriOfTheCupsGetPrintersReply()
    {
        // Builds an IPP 2.0 successful-ok reply with the operation charset and language, then
        // printer attributes serialised below.
        var reply = new IppResponseMessage { Version = new Version(2, 0), StatusCode = IppStatusCode.SuccessfulOk, RequestId = 1 };
        reply.Attributes.Add(new IppAttribute(IppAttributeTag.Operation, IppAttributeTag.Charset, "attributes-charset", "utf-8"));
        reply.Attributes.Add(new IppAttribute(IppAttributeTag.Operation, IppAttributeTag.NaturalLanguage, "attributes-natural-language", "en"));
        // Three supported URIs; the expected pick is the third, ending in android, and the two
        // keyword attributes list one value per URI at the same index.
        reply.Attributes.Add(new IppAttribute(IppAttributeTag.Printer, IppAttributeTag.Uri, "printer-uri-supported",
            new Uri("ipps://print.example/ipp/print/ios"), new Uri("ipps://print.example/ipp/print/default"), new Uri("ipps://print.example/ipp/print/android")));
        reply.Attributes.Add(new IppAttribute(IppAttributeTag.Printer, IppAttributeTag.Keyword, "uri-authentication-supported", "digest", "oauth", "oauth"));
        reply.Attributes.Add(new IppAttribute(IppAttributeTag.Printer, IppAttributeTag.Keyword, "uri-security-supported", "tls", "tls", "tls"));
        reply.Attributes.Add(new IppAttribute(IppAttributeTag.Printer, IppAttributeTag.NameWithoutLanguage, "printer-name", "Secure Print"));
        using var body = new MemoryStream();
        await new IppResponseMessageFormatter().WriteAsync(body, reply);
        // Serves the serialised reply bytes as application/ipp to every request.
        using var server = new LoopbackServer(_ => new Reply(200, "application/ipp", body.ToArray()));
        using var provider = Compose(server);

        var response = await provider.GetRequiredService<IIppService>().GetPrintersAsync(CustomerId.ToString());
        var printer = response.ToPrinter();

        Assert.Equal("Secure Print", printer.Name);
        Assert.Equal(new Uri("ipps://print.example/ipp/print/android"), printer.AndroidPrinterUri());
        var request = Assert.Single(server.Requests);
        Assert.Equal($"/ipp/print/{CustomerId}", request.PathAndQuery);
        // In an IPP request bytes 0 and 1 hold the version and bytes 2 and 3 the operation id,
        // read big-endian; the test requires 0x4002.
        Assert.Equal(0x4002, (request.Body[2] << 8) | request.Body[3]);
    }

    [Fact]
    public async Task ErrorBody_BecomesTheExceptionWithItsCode()
    {
        // Every request gets a 404 with a JSON error body.
        using var server = new LoopbackServer(_ => Json(404, "{\"Status\":404,\"ErrorCode\":\"ReleaseNotFound\",\"UserMessage\":\"No such release.\"}"));
        using var provider = Compose(server);

        var error = await Assert.ThrowsAsync<ErrorResponseException>(() =>
            provider.GetRequiredService<IMobileDataService>().ReleaseAllJobsStatusAsync(Guid.NewGuid()));

        // The exception's Body exposes the parsed ErrorCode and UserMessage from the reply.
        Assert.Equal("ReleaseNotFound", error.Body.ErrorCode);
        Assert.Equal("No such release.", error.Body.UserMessage);
    }
}
