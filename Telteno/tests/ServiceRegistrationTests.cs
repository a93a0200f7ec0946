/*
 * Registers the balance-platform and management services in a container that validates every
 * registration on build. It then resolves each interface whose name ends in "Service". For each
 * one it checks three things: the implementation is named like the interface minus its first
 * letter; its Events property is the very instance the container gives for the matching Events
 * class; and its HttpClient has the base address passed to the extensions.
 */
using System;
using System.Linq;
using System.Text.Json;
using Microsoft.Extensions.DependencyInjection;
using Telteno.BalancePlatform.Extensions;
using Telteno.Core.Auth;
using Telteno.Core.Client;
using Telteno.Core.Options;
using Telteno.Management.Extensions;
using Xunit;

namespace Telteno.Tests
{
    public class ServiceRegistrationTests
    {
        [Fact]
        public void AddAll_RegistersEveryServiceWithItsEventsAndClientOptions()
        {
            var baseAddress = new Uri("http://127.0.0.1:5080/");
            var services = new ServiceCollection();
            services.AddLogging();
            // These three dependencies are registered by hand here. With ValidateOnBuild, building
            // throws if any registered constructor dependency cannot be resolved.
            services.AddSingleton(new TeltenoOptionsProvider(new TeltenoOptions { ApiKey = "k" }));
            services.AddSingleton(new JsonSerializerOptionsProvider(new JsonSerializerOptions()));
            services.AddSingleton<ITokenProvider<ApiKeyToken>, ApiKeyTokenProvider>();
            services.AddAllBalancePlatformServices(httpClientOptions: client => client.BaseAddress = baseAddress);
            services.AddAllManagementServices(httpClientOptions: client => client.BaseAddress = baseAddress);

            using var provider = services.BuildServiceProvider(new ServiceProviderOptions { ValidateOnBuild = true });

            // Distinct is used because one interface may appear in several descriptors. The 52
            // covers both API groups, so adding or removing a service interface changes it.
            var interfaces = services.Select(d => d.ServiceType).Where(t => t.IsInterface && t.Name.EndsWith("Service")).Distinct().ToList();
            Assert.Equal(52, interfaces.Count);
            foreach (var type in interfaces)
            {
                var service = provider.GetRequiredService(type);
                // Drops the leading letter, e.g. IXService must resolve to a class named XService.
                Assert.Equal(type.Name.Substring(1), service.GetType().Name);
                // The Events type is found by name: the implementation's full name plus "Events",
                // in the same assembly. If that type is missing, the lookup gives null and the
                // resolve call fails.
                var events = provider.GetRequiredService(service.GetType().Assembly.GetType(service.GetType().FullName + "Events")!);
                Assert.Same(events, service.GetType().GetProperty("Events")!.GetValue(service));
                // The cast requires every registered service to implement ITeltenoApiService.
                Assert.Equal(baseAddress, ((ITeltenoApiService)service).HttpClient.BaseAddress);
            }
        }
    }
}
