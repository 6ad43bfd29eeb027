/*
 * Registers the service proxy in dependency injection: the named HttpClients, their
 * certificate-checking primary handler and authentication handler, the service singletons, and the
 * options wiring for ServerSettingOptions. Each named client takes its base address from
 * IOptionsMonitor<ServerSettingOptions>.CurrentValue when it is created.
 * ServerSettingOptionsFactory rebuilds that value after ServerSettingOptionsChangeTokenSource
 * reports a secure storage change, so a changed server reaches clients created afterwards.
 */
using System.Globalization;
using System.Net.Security;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Evritro.Mobile.ServiceProxy.Cloud;
using Evritro.Mobile.ServiceProxy.Configurations;
using Evritro.Mobile.ServiceProxy.Interfaces;
using Evritro.Mobile.ServiceProxy.Security;
using Evritro.Mobile.ServiceProxy.Services;
using Evritro.Printing.Ipp.Authentication;

namespace Evritro.Mobile.ServiceProxy.Extensions
{
    public static class ServerCollectionExtensions
    {
        public static IServiceCollection ConfigureServiceProxy(this IServiceCollection services)
        {
            // Named HttpClients
            services.AddHttpClient("MobileRegistrationService").ConfigurePrimaryHttpMessageHandler(CreateServerCertificateHandler);
            // UserAccountServiceClient uses the same base address, but unlike it this client has
            // no AuthenticationDelegatingHandler.
            services.AddHttpClient("IdentityServiceClient", (provider, client) =>
                {
                    var serverSettings = provider.GetRequiredService<IOptionsMonitor<ServerSettingOptions>>().CurrentValue;
                    client.BaseAddress = serverSettings.IdentityServiceBaseUri;
                }
            ).ConfigurePrimaryHttpMessageHandler(CreateServerCertificateHandler);

            services.AddHttpClient("IppServiceClient", (provider, client) =>
                {
                    var serverSettings = provider.GetRequiredService<IOptionsMonitor<ServerSettingOptions>>().CurrentValue;
                    client.BaseAddress = serverSettings.IppServiceBaseUri;
                }
            ).ConfigurePrimaryHttpMessageHandler(CreateServerCertificateHandler).AddHttpMessageHandler<AuthenticationDelegatingHandler>();

            services.AddHttpClient("UserAccountServiceClient", (provider, client) =>
                {
                    var serverSettings = provider.GetRequiredService<IOptionsMonitor<ServerSettingOptions>>().CurrentValue;
                    client.BaseAddress = serverSettings.IdentityServiceBaseUri;
                }
            ).ConfigurePrimaryHttpMessageHandler(CreateServerCertificateHandler).AddHttpMessageHandler<AuthenticationDelegatingHandler>();

            services.AddHttpClient("MobileDataApiService", (provider, client) =>
                {
                    var serverSettings = provider.GetRequiredService<IOptionsMonitor<ServerSettingOptions>>().CurrentValue;
                    client.BaseAddress = serverSettings.MobileDataServiceBaseUri;
                    // These headers are set once per created client: the UI culture at creation
                    // time is sent, and a later culture change reaches only clients created after
                    // it.
                    client.DefaultRequestHeaders.Add("Accept-Language", CultureInfo.CurrentUICulture.Name);
                    client.DefaultRequestHeaders.Add("User-Agent", ServerSettings.UserAgent);
                }
            ).ConfigurePrimaryHttpMessageHandler(CreateServerCertificateHandler).AddHttpMessageHandler<AuthenticationDelegatingHandler>();

            // This must be registered because AddHttpMessageHandler resolves it from the
            // container; transient gives each handler chain its own instance.
            services.AddTransient<AuthenticationDelegatingHandler>();

            services.AddSingleton<IMobileDataService, MobileDataService>();

            // Both interfaces forward to the single UserTokenProvider registered below, so they
            // share one instance and its state. The order of registration does not matter, because
            // resolution happens lazily.
            services.AddSingleton<ITokenProvider>(provider => provider.GetRequiredService<UserTokenProvider>());
            services.AddSingleton<IAuthenticationProvider>(provider => provider.GetRequiredService<UserTokenProvider>());

            services.AddSingleton<ICloudEnvironmentResolver, CloudEnvironmentResolver>();

            // Singletons
            services.AddSingleton<IIppService, IppService>();
            services.AddSingleton<UserTokenProvider>();
            services.AddSingleton<IUserTokenService, UserTokenService>();
            services.AddSingleton<IUserAccountService, UserAccountService>();
            services.AddSingleton<IMobileRegistrationApi, MobileRegistrationApiService>();
            services.AddSingleton<IServerSettings, ServerSettings>();
            services.AddSingleton<ITokenStorage, TokenStorage>();
            // These two registrations replace the default options setup: the factory builds the
            // value, and the token source tells the monitor when to drop its cached copy.
            services.AddSingleton<IOptionsChangeTokenSource<ServerSettingOptions>, ServerSettingOptionsChangeTokenSource>();
            services.AddSingleton<IOptionsFactory<ServerSettingOptions>, ServerSettingOptionsFactory>();

            return services;
        }

        /// <summary>
        /// The primary handler of each client applies the stored ValidateSsl setting, read on every
        /// check: when it is off, certificate chain and name errors are let through.
        /// </summary>
        private static HttpMessageHandler CreateServerCertificateHandler(IServiceProvider provider)
        {
            var serverSettings = provider.GetRequiredService<IServerSettings>();
            // These options are built once per handler and are used only when ValidateSsl is
            // false.
            var certificateValidation = new RemoteCertificateValidation(new RemoteCertificateValidationOptions
            {
                AllowUnstrustedCertificate = true,
                AllowNameMismatchCertificate = true,
                AllowCertificateChainErrors = true
            });

            return new HttpClientHandler
            {
                ServerCertificateCustomValidationCallback = (request, certificate, chain, errors) => serverSettings.ValidateSsl
                    ? errors == SslPolicyErrors.None
                    : certificateValidation.ValidateCertificate(request, certificate, chain, errors)
            };
        }
    }
}
