using Microsoft.Extensions.DependencyInjection;
using Evritro.Mobile.Forms.Core.Factories;
using Evritro.Mobile.Forms.Core.Interfaces;
using Evritro.Mobile.Forms.Core.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Evritro.Mobile.Forms.Core.Extensions
{
    /// <summary>
    /// Extensions for Dependency Injection
    /// </summary>
    public static class ServiceCollectionExtensions
    {
        /// <summary>
        /// Configures the core services.
        /// </summary>
        /// <param name="services">The services.</param>
        /// <returns>IServiceCollection.</returns>
        public static IServiceCollection ConfigureCoreServices(this IServiceCollection services)
        {
            // Application settings and secure storage
            services.AddSingleton<ISecureStorage, Services.SecureStorage>();

            // Application Manager Related Registrations.
            services.AddSingleton<ICurrentApplication, ApplicationProxy>();
            // Registered as a singleton like the other core services, so one instance is shared
            // for the lifetime of the container.
            services.AddSingleton<INavigationProxy, NavigationProxy>();

            // View Factory
            services.AddSingleton<IViewFactory, ViewFactory>();

            // Navigator
            services.AddSingleton<INavigator, Services.Navigator>();

            // Dialog Service
            services.AddSingleton<IDialogService, DialogService>();

            // Messenger Service
            services.AddSingleton<IMessengerService, MessengerService>();

            // Page model name mapper
            services.AddSingleton<IPageModelMapper, PageModelMapper>();

            // Transient, unlike the services above: each resolution creates a new resolver
            // instance.
            services.AddTransient<IPageResolver, DefaultPageResolver>();

            return services;
        }

        /// <summary>
        /// Scans the assembly for specified Attribute and registers the service by it's type.
        /// </summary>
        /// <param name="services">The services.</param>
        /// <param name="assembly">The assembly.</param>
        /// <param name="attributeType">Type of the attribute.</param>
        public static void RegisterServicesFromAssemblyByAttribute(this IServiceCollection services, Assembly assembly, Type attributeType)
        {
            // Each tagged type is registered as its own concrete type, not under an interface, and
            // as transient, so every resolve builds a new instance. If no type carries the
            // attribute, nothing is registered.
            assembly.GetTypesWithAttribute(attributeType).ToList().ForEach(t => services.AddTransient(t.AsType()));
        }

        /// <summary>
        /// Gets the types with attribute.
        /// </summary>
        /// <param name="assembly">The assembly.</param>
        /// <param name="attribute">The attribute.</param>
        /// <returns>IEnumerable&lt;TypeInfo&gt;.</returns>
        private static IEnumerable<TypeInfo> GetTypesWithAttribute(this Assembly assembly, Type attribute)
        {
            foreach (var type in assembly.DefinedTypes)
            {
                // With inherit set to false, the attribute must be declared on the type itself. A
                // subclass of a tagged type is skipped unless it is tagged too.
                if (type.IsDefined(attribute, false))
                    yield return type;
            }
        }
    }
}
