using System.Net.Http.Json;
using System.Text;
using System.Text.Json.Nodes;
using Cloud.Stub;
using Evritro.Mobile.Forms.Core.Interfaces;
using Evritro.Mobile.Forms.Core.Services;
using Evritro.Mobile.ServiceProxy.Cloud;
using Evritro.Mobile.ServiceProxy.Extensions;
using Evritro.Mobile.ServiceProxy.Interfaces;
using Evritro.Mobile.SppMobile.Services;
using Evritro.Mps.SecurePullPrint.MobileApplication.DataService.Models;
using Evritro.Printing.Ipp;
using Evritro.Printing.Ipp.Attribute;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Http;

namespace Cloud.Stub.Tests;

/// <summary>
/// The cloud stand-in, started in-process on a free loopback port, answers the app's session
/// through 008's own services: every cloud host name reaches it, as start.sh's hosts entries make
/// them do.
/// </summary>
public class CloudSessionTests : IAsyncLifetime
{
    private WebApplication _cloud;
    private int _port;

    public async Task InitializeAsync()
    {
        _cloud = CloudStub.Create(new[] { "--urls", "http://127.0.0.1:0" });
        await _cloud.StartAsync();
        _port = new Uri(_cloud.Urls.First()).Port;
    }

    public async Task DisposeAsync() => await _cloud.DisposeAsync();

    [Fact]
    public async Task RegisteredAppSeesAnIppJobAndReleasesIt()
    {
        using var loopback = new HttpClient();
        var codes = await (await loopback.PostAsync($"http://127.0.0.1:{_port}/registration-codes?email=alice@example.com", null)).Content.ReadFromJsonAsync<JsonObject>();
        var code = new QrCodeParser().Parse(codes["version4"].ToString());
        Assert.True(code.IsValid, code.ErrorMessage);

        var services = new ServiceCollection()
            .AddLogging()
            .AddSingleton<ISecureStorage>(new SecureStorage(new MemoryStorage()))
            .AddSingleton<IApplicationSettings, TestApplicationSettings>()
            .AddSingleton(CloudEnvironments.HpInsights)
            .ConfigureServiceProxy()
            .ConfigureAll<HttpClientFactoryOptions>(o => o.HttpMessageHandlerBuilderActions.Add(b => b.AdditionalHandlers.Add(new LoopbackHandler(_port))))
            .BuildServiceProvider();
        var serverSettings = services.GetRequiredService<IServerSettings>();

        // Registration as 009's RegistrationService does it for a version-4 code.
        var serverUri = new Uri(code.ServerUrl);
        serverSettings.Server = serverUri.Scheme + "://" + serverUri.Authority;
        var registration = await services.GetRequiredService<IMobileRegistrationApi>().RegisterAsync(code.Token, code.ServerUrl);
        await services.GetRequiredService<ITokenProvider>().ExchangeAuthorizationCodeAsync(registration.AuthorizationCode);
        serverSettings.CustomerId = registration.CustomerId;
        serverSettings.SiteKey = registration.SiteKey;

        // A job sent by IPP to the customer's queue, as the app's print service sends it.
        var ipp = services.GetRequiredService<IIppService>();
        var printerUri = (await ipp.GetPrintersAsync(registration.CustomerId)).ToPrinter().AndroidPrinterUri();
        var printed = await ipp.PrintJobAsync(printerUri,
            new List<IppAttribute> { new(IppAttributeTag.Operation, IppAttributeTag.NameWithoutLanguage, "job-name", "Quarterly report.txt") },
            new MemoryStream(Encoding.UTF8.GetBytes("Quarterly report\n")));

        var dataService = services.GetRequiredService<IMobileDataService>();
        var job = Assert.Single(await dataService.GetJobsAsync(null));
        Assert.Equal("Quarterly report.txt", job.DocumentName);

        var release = await dataService.ReleaseAllJobsAsync("Printer 3rd floor");
        Assert.Equal(SecureJobReleaseStatusEnum.Releasing, (await dataService.ReleaseAllJobsStatusAsync(release.Id)).Status);
        Assert.Equal(SecureJobReleaseStatusEnum.Released, (await dataService.ReleaseAllJobsStatusAsync(release.Id)).Status);

        Assert.Empty(await dataService.GetJobsAsync(null));
        Assert.Equal(IppJobState.Completed, await ipp.GetJobStateAsync(printerUri, printed.JobId.Id));
    }

    /// <summary>
    /// Sends every request to the in-process server, keeping the host name it was meant for.
    /// </summary>
    private sealed class LoopbackHandler(int port) : DelegatingHandler
    {
        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            request.Headers.Host = request.RequestUri.Authority;
            request.RequestUri = new UriBuilder(request.RequestUri) { Scheme = Uri.UriSchemeHttp, Host = "127.0.0.1", Port = port }.Uri;
            return base.SendAsync(request, cancellationToken);
        }
    }

    private sealed class MemoryStorage : Microsoft.Maui.Storage.ISecureStorage
    {
        private readonly Dictionary<string, string> _values = new();
        public Task<string> GetAsync(string key) => Task.FromResult(_values.GetValueOrDefault(key));
        public Task SetAsync(string key, string value) => Task.FromResult(_values[key] = value);
        public bool Remove(string key) => _values.Remove(key);
        public void RemoveAll() => _values.Clear();
    }

    private sealed class TestApplicationSettings : IApplicationSettings
    {
        public void OpenSettings() { }
        public bool AdminModeEnabled { get; set; }
        public bool CanOpenSettings => false;
        public int Timeout { get; set; }
        public string ThemeTag { get; set; }
        public string ThemeContent { get; set; }
        public string PlatformVersion => "test";
        public string Platform => "test";
    }
}
