/*
 * Registers management API client services with Microsoft.Extensions.DependencyInjection so
 * callers can resolve them as typed HTTP clients. Each per-service method adds three things to the
 * caller's IServiceCollection: a singleton for that service's events type, a descriptor mapping
 * the interface to its implementation with the caller's lifetime, and a typed HttpClient
 * registration named after the interface's full type name. The optional HttpClient action is kept
 * and runs only when the factory creates a client, while the builder action runs at once against
 * that service's IHttpClientBuilder. AddAllManagementServices passes the same three arguments to
 * all 29 per-service methods, so every service shares the same options.
 */
using System;
using System.Net.Http;
using Telteno.Management.Services;
using Microsoft.Extensions.DependencyInjection;

namespace Telteno.Management.Extensions
{
    /// <summary>
    /// Holds no state of its own; every method only appends to the collection it receives and
    /// returns that same collection, so calls can be chained.
    /// </summary>
    public static class ServiceCollectionExtensions
    {
        /// <summary>
        /// Takes one lifetime and one pair of option callbacks for all services, with no override
        /// for a single service. To give one service different settings, register it through its
        /// own method instead of through this one, because calling both adds a second set of
        /// registrations for the same types and client name.
        /// </summary>
        public static IServiceCollection AddAllManagementServices(this IServiceCollection services,
            ServiceLifetime serviceLifetime = ServiceLifetime.Singleton, Action<HttpClient>? httpClientOptions = null, Action<IHttpClientBuilder>? httpClientBuilderOptions = null)
        {
            // Each call touches only its own interface, implementation, events type and client
            // name, so the order of these lines does not change which types get registered. It
            // only sets the order in which a non-null httpClientBuilderOptions is invoked, once
            // per line.
            services.AddAPICredentialsCompanyLevelService(serviceLifetime, httpClientOptions, httpClientBuilderOptions);
            services.AddAPICredentialsMerchantLevelService(serviceLifetime, httpClientOptions, httpClientBuilderOptions);
            services.AddAPIKeyCompanyLevelService(serviceLifetime, httpClientOptions, httpClientBuilderOptions);
            services.AddAPIKeyMerchantLevelService(serviceLifetime, httpClientOptions, httpClientBuilderOptions);
            services.AddAccountCompanyLevelService(serviceLifetime, httpClientOptions, httpClientBuilderOptions);
            services.AddAccountMerchantLevelService(serviceLifetime, httpClientOptions, httpClientBuilderOptions);
            services.AddAccountStoreLevelService(serviceLifetime, httpClientOptions, httpClientBuilderOptions);
            services.AddAllowedOriginsCompanyLevelService(serviceLifetime, httpClientOptions, httpClientBuilderOptions);
            services.AddAllowedOriginsMerchantLevelService(serviceLifetime, httpClientOptions, httpClientBuilderOptions);
            services.AddAndroidFilesCompanyLevelService(serviceLifetime, httpClientOptions, httpClientBuilderOptions);
            services.AddClientKeyCompanyLevelService(serviceLifetime, httpClientOptions, httpClientBuilderOptions);
            services.AddClientKeyMerchantLevelService(serviceLifetime, httpClientOptions, httpClientBuilderOptions);
            services.AddMyAPICredentialService(serviceLifetime, httpClientOptions, httpClientBuilderOptions);
            services.AddPaymentMethodsMerchantLevelService(serviceLifetime, httpClientOptions, httpClientBuilderOptions);
            services.AddPayoutSettingsMerchantLevelService(serviceLifetime, httpClientOptions, httpClientBuilderOptions);
            services.AddSplitConfigurationMerchantLevelService(serviceLifetime, httpClientOptions, httpClientBuilderOptions);
            services.AddTerminalActionsCompanyLevelService(serviceLifetime, httpClientOptions, httpClientBuilderOptions);
            services.AddTerminalActionsTerminalLevelService(serviceLifetime, httpClientOptions, httpClientBuilderOptions);
            services.AddTerminalOrdersCompanyLevelService(serviceLifetime, httpClientOptions, httpClientBuilderOptions);
            services.AddTerminalOrdersMerchantLevelService(serviceLifetime, httpClientOptions, httpClientBuilderOptions);
            services.AddTerminalSettingsCompanyLevelService(serviceLifetime, httpClientOptions, httpClientBuilderOptions);
            services.AddTerminalSettingsMerchantLevelService(serviceLifetime, httpClientOptions, httpClientBuilderOptions);
            services.AddTerminalSettingsStoreLevelService(serviceLifetime, httpClientOptions, httpClientBuilderOptions);
            services.AddTerminalSettingsTerminalLevelService(serviceLifetime, httpClientOptions, httpClientBuilderOptions);
            services.AddTerminalsTerminalLevelService(serviceLifetime, httpClientOptions, httpClientBuilderOptions);
            services.AddUsersCompanyLevelService(serviceLifetime, httpClientOptions, httpClientBuilderOptions);
            services.AddUsersMerchantLevelService(serviceLifetime, httpClientOptions, httpClientBuilderOptions);
            services.AddWebhooksCompanyLevelService(serviceLifetime, httpClientOptions, httpClientBuilderOptions);
            // Last of the 29 calls. A null httpClientBuilderOptions makes every call skip the
            // builder step, and a null httpClientOptions still registers each client, just without
            // custom settings.
            services.AddWebhooksMerchantLevelService(serviceLifetime, httpClientOptions, httpClientBuilderOptions);

            // Returns the caller's own collection rather than a new one, so chained calls keep
            // adding to it.
            return services;
        }

        /// <summary>
        /// Registers IAPICredentialsCompanyLevelService. Every per-service method below follows
        /// these same steps and differs only in the types it names, so a change to the pattern has
        /// to be repeated in all of them to keep the registrations consistent.
        /// </summary>
        public static IServiceCollection AddAPICredentialsCompanyLevelService(this IServiceCollection services,
            ServiceLifetime serviceLifetime = ServiceLifetime.Singleton, Action<HttpClient>? httpClientOptions = null, Action<IHttpClientBuilder>? httpClientBuilderOptions = null)
        {
            // The events type is always a singleton, whatever serviceLifetime is, so the provider
            // creates it at most once and hands that one object to every consumer.
            services.AddSingleton<APICredentialsCompanyLevelServiceEvents>();
            // The lifetime comes from the caller. The default Singleton means one instance per
            // provider, Scoped means one per scope, and Transient means a new instance on each
            // resolution.
            services.Add(new ServiceDescriptor(typeof(IAPICredentialsCompanyLevelService), typeof(APICredentialsCompanyLevelService), serviceLifetime));

            // The client name is the interface's namespace-qualified name ending in
            // IAPICredentialsCompanyLevelService. That name differs for every service here, so no
            // two services share a named client configuration.
            var builder = services.AddHttpClient<IAPICredentialsCompanyLevelService, APICredentialsCompanyLevelService>(typeof(IAPICredentialsCompanyLevelService).FullName, httpClient =>
            {
                // The lambda wraps httpClientOptions because AddHttpClient rejects a null
                // configure action. The wrapper keeps a null httpClientOptions legal, and in that
                // case the null-conditional call does nothing.
                httpClientOptions?.Invoke(httpClient);
            });

            // Invoked after AddHttpClient because the builder exists only once the named client is
            // registered. It has to run before the provider is built, since later changes to the
            // collection don't reach an already built provider.
            httpClientBuilderOptions?.Invoke(builder);

            return services;
        }

        public static IServiceCollection AddAPICredentialsMerchantLevelService(this IServiceCollection services,
            ServiceLifetime serviceLifetime = ServiceLifetime.Singleton, Action<HttpClient>? httpClientOptions = null, Action<IHttpClientBuilder>? httpClientBuilderOptions = null)
        {
            // Added with AddSingleton rather than a TryAdd call, so calling this method twice
            // leaves two descriptors for the events type, and a single resolution returns the
            // later one.
            services.AddSingleton<APICredentialsMerchantLevelServiceEvents>();
            services.Add(new ServiceDescriptor(typeof(IAPICredentialsMerchantLevelService), typeof(APICredentialsMerchantLevelService), serviceLifetime));

            var builder = services.AddHttpClient<IAPICredentialsMerchantLevelService, APICredentialsMerchantLevelService>(typeof(IAPICredentialsMerchantLevelService).FullName, httpClient =>
            {
                // This body runs each time the factory creates an HttpClient for this name, not
                // during registration. Every call receives a new HttpClient instance, so settings
                // applied here don't carry over between instances.
                httpClientOptions?.Invoke(httpClient);
            });

            httpClientBuilderOptions?.Invoke(builder);

            return services;
        }

        public static IServiceCollection AddAPIKeyCompanyLevelService(this IServiceCollection services,
            ServiceLifetime serviceLifetime = ServiceLifetime.Singleton, Action<HttpClient>? httpClientOptions = null, Action<IHttpClientBuilder>? httpClientBuilderOptions = null)
        {
            services.AddSingleton<APIKeyCompanyLevelServiceEvents>();
            // The descriptor names a type, not an instance or factory. At resolution time the
            // container picks a constructor of APIKeyCompanyLevelService and fills its parameters
            // from registered services.
            services.Add(new ServiceDescriptor(typeof(IAPIKeyCompanyLevelService), typeof(APIKeyCompanyLevelService), serviceLifetime));

            var builder = services.AddHttpClient<IAPIKeyCompanyLevelService, APIKeyCompanyLevelService>(typeof(IAPIKeyCompanyLevelService).FullName, httpClient =>
            {
                httpClientOptions?.Invoke(httpClient);
            });

            // The builder's Name property equals the client name above, so one callback shared by
            // all services can tell them apart by that name.
            httpClientBuilderOptions?.Invoke(builder);

            return services;
        }

        public static IServiceCollection AddAPIKeyMerchantLevelService(this IServiceCollection services,
            ServiceLifetime serviceLifetime = ServiceLifetime.Singleton, Action<HttpClient>? httpClientOptions = null, Action<IHttpClientBuilder>? httpClientBuilderOptions = null)
        {
            services.AddSingleton<APIKeyMerchantLevelServiceEvents>();
            services.Add(new ServiceDescriptor(typeof(IAPIKeyMerchantLevelService), typeof(APIKeyMerchantLevelService), serviceLifetime));

            // Any code that configures this client elsewhere, or asks IHttpClientFactory for it by
            // name, must use exactly this string.
            var builder = services.AddHttpClient<IAPIKeyMerchantLevelService, APIKeyMerchantLevelService>(typeof(IAPIKeyMerchantLevelService).FullName, httpClient =>
            {
                // When this method is called from AddAllManagementServices, httpClientOptions is
                // the same action used for every service. Whatever it sets, such as a base address
                // or default headers, is applied identically here and to all other clients.
                httpClientOptions?.Invoke(httpClient);
            });

            httpClientBuilderOptions?.Invoke(builder);

            return services;
        }

        public static IServiceCollection AddAccountCompanyLevelService(this IServiceCollection services,
            ServiceLifetime serviceLifetime = ServiceLifetime.Singleton, Action<HttpClient>? httpClientOptions = null, Action<IHttpClientBuilder>? httpClientBuilderOptions = null)
        {
            // Only the events type is fixed to singleton. Even with serviceLifetime set to Scoped
            // or Transient, the events object is still created once per provider.
            services.AddSingleton<AccountCompanyLevelServiceEvents>();
            services.Add(new ServiceDescriptor(typeof(IAccountCompanyLevelService), typeof(AccountCompanyLevelService), serviceLifetime));

            var builder = services.AddHttpClient<IAccountCompanyLevelService, AccountCompanyLevelService>(typeof(IAccountCompanyLevelService).FullName, httpClient =>
            {
                httpClientOptions?.Invoke(httpClient);
            });

            // Returns nothing to the caller, so this callback is the only point in this method
            // where handlers or policies can be attached to this client.
            httpClientBuilderOptions?.Invoke(builder);

            return services;
        }

        public static IServiceCollection AddAccountMerchantLevelService(this IServiceCollection services,
            ServiceLifetime serviceLifetime = ServiceLifetime.Singleton, Action<HttpClient>? httpClientOptions = null, Action<IHttpClientBuilder>? httpClientBuilderOptions = null)
        {
            services.AddSingleton<AccountMerchantLevelServiceEvents>();
            // With Scoped, resolving the service from the root provider instead of a scope fails
            // when scope validation is on, as it is by default in the Development environment.
            services.Add(new ServiceDescriptor(typeof(IAccountMerchantLevelService), typeof(AccountMerchantLevelService), serviceLifetime));

            var builder = services.AddHttpClient<IAccountMerchantLevelService, AccountMerchantLevelService>(typeof(IAccountMerchantLevelService).FullName, httpClient =>
            {
                // With no action supplied, the client keeps HttpClient defaults, such as the
                // 100-second Timeout.
                httpClientOptions?.Invoke(httpClient);
            });

            httpClientBuilderOptions?.Invoke(builder);

            return services;
        }

        public static IServiceCollection AddAccountStoreLevelService(this IServiceCollection services,
            ServiceLifetime serviceLifetime = ServiceLifetime.Singleton, Action<HttpClient>? httpClientOptions = null, Action<IHttpClientBuilder>? httpClientBuilderOptions = null)
        {
            // The events singleton and the interface descriptor register different types, so their
            // order against each other has no effect. The container resolves dependencies only
            // when a service is requested.
            services.AddSingleton<AccountStoreLevelServiceEvents>();
            services.Add(new ServiceDescriptor(typeof(IAccountStoreLevelService), typeof(AccountStoreLevelService), serviceLifetime));

            // The type arguments stay in interface-then-implementation order. Consumers receive
            // the client under the first type, and the factory constructs the second with the
            // named HttpClient supplied.
            var builder = services.AddHttpClient<IAccountStoreLevelService, AccountStoreLevelService>(typeof(IAccountStoreLevelService).FullName, httpClient =>
            {
                httpClientOptions?.Invoke(httpClient);
            });

            httpClientBuilderOptions?.Invoke(builder);

            return services;
        }

        public static IServiceCollection AddAllowedOriginsCompanyLevelService(this IServiceCollection services,
            ServiceLifetime serviceLifetime = ServiceLifetime.Singleton, Action<HttpClient>? httpClientOptions = null, Action<IHttpClientBuilder>? httpClientBuilderOptions = null)
        {
            services.AddSingleton<AllowedOriginsCompanyLevelServiceEvents>();
            services.Add(new ServiceDescriptor(typeof(IAllowedOriginsCompanyLevelService), typeof(AllowedOriginsCompanyLevelService), serviceLifetime));

            // IHttpClientFactory pools the message handlers behind this name and rotates them
            // after a handler lifetime of two minutes by default. The builder can change that
            // lifetime with SetHandlerLifetime.
            var builder = services.AddHttpClient<IAllowedOriginsCompanyLevelService, AllowedOriginsCompanyLevelService>(typeof(IAllowedOriginsCompanyLevelService).FullName, httpClient =>
            {
                httpClientOptions?.Invoke(httpClient);
            });

            // Handlers added here, for instance with AddHttpMessageHandler, apply only to the
            // client named after IAllowedOriginsCompanyLevelService, even when the same callback
            // is passed to every method.
            httpClientBuilderOptions?.Invoke(builder);

            return services;
        }

        public static IServiceCollection AddAllowedOriginsMerchantLevelService(this IServiceCollection services,
            ServiceLifetime serviceLifetime = ServiceLifetime.Singleton, Action<HttpClient>? httpClientOptions = null, Action<IHttpClientBuilder>? httpClientBuilderOptions = null)
        {
            services.AddSingleton<AllowedOriginsMerchantLevelServiceEvents>();
            services.Add(new ServiceDescriptor(typeof(IAllowedOriginsMerchantLevelService), typeof(AllowedOriginsMerchantLevelService), serviceLifetime));

            // The HttpClient given to AllowedOriginsMerchantLevelService comes from the factory,
            // so disposing it does not dispose the pooled handler underneath.
            var builder = services.AddHttpClient<IAllowedOriginsMerchantLevelService, AllowedOriginsMerchantLevelService>(typeof(IAllowedOriginsMerchantLevelService).FullName, httpClient =>
            {
                httpClientOptions?.Invoke(httpClient);
            });

            // An exception thrown by httpClientBuilderOptions escapes this method during
            // registration. The events and service descriptors already added stay in the
            // collection.
            httpClientBuilderOptions?.Invoke(builder);

            return services;
        }

        public static IServiceCollection AddAndroidFilesCompanyLevelService(this IServiceCollection services,
            ServiceLifetime serviceLifetime = ServiceLifetime.Singleton, Action<HttpClient>? httpClientOptions = null, Action<IHttpClientBuilder>? httpClientBuilderOptions = null)
        {
            services.AddSingleton<AndroidFilesCompanyLevelServiceEvents>();
            services.Add(new ServiceDescriptor(typeof(IAndroidFilesCompanyLevelService), typeof(AndroidFilesCompanyLevelService), serviceLifetime));

            // Each AddHttpClient call also adds the factory's core services through TryAdd-style
            // registration, so repeating it across these methods reuses that infrastructure
            // instead of duplicating it.
            var builder = services.AddHttpClient<IAndroidFilesCompanyLevelService, AndroidFilesCompanyLevelService>(typeof(IAndroidFilesCompanyLevelService).FullName, httpClient =>
            {
                // An exception thrown from httpClientOptions surfaces later, when an
                // AndroidFilesCompanyLevelService is resolved and its HttpClient is created, not
                // during this call.
                httpClientOptions?.Invoke(httpClient);
            });

            httpClientBuilderOptions?.Invoke(builder);

            return services;
        }

        public static IServiceCollection AddClientKeyCompanyLevelService(this IServiceCollection services,
            ServiceLifetime serviceLifetime = ServiceLifetime.Singleton, Action<HttpClient>? httpClientOptions = null, Action<IHttpClientBuilder>? httpClientBuilderOptions = null)
        {
            services.AddSingleton<ClientKeyCompanyLevelServiceEvents>();
            services.Add(new ServiceDescriptor(typeof(IClientKeyCompanyLevelService), typeof(ClientKeyCompanyLevelService), serviceLifetime));

            // FullName is typed as nullable but is non-null here, because the interface is a
            // non-generic named type.
            var builder = services.AddHttpClient<IClientKeyCompanyLevelService, ClientKeyCompanyLevelService>(typeof(IClientKeyCompanyLevelService).FullName, httpClient =>
            {
                httpClientOptions?.Invoke(httpClient);
            });

            // Settings from httpClientOptions apply to each HttpClient instance, while anything
            // added through this builder applies to the whole named client, including its handler
            // chain.
            httpClientBuilderOptions?.Invoke(builder);

            return services;
        }

        public static IServiceCollection AddClientKeyMerchantLevelService(this IServiceCollection services,
            ServiceLifetime serviceLifetime = ServiceLifetime.Singleton, Action<HttpClient>? httpClientOptions = null, Action<IHttpClientBuilder>? httpClientBuilderOptions = null)
        {
            services.AddSingleton<ClientKeyMerchantLevelServiceEvents>();
            services.Add(new ServiceDescriptor(typeof(IClientKeyMerchantLevelService), typeof(ClientKeyMerchantLevelService), serviceLifetime));

            // The company-level and merchant-level client-key services get different names, so
            // each has its own handler pool and configuration.
            var builder = services.AddHttpClient<IClientKeyMerchantLevelService, ClientKeyMerchantLevelService>(typeof(IClientKeyMerchantLevelService).FullName, httpClient =>
            {
                httpClientOptions?.Invoke(httpClient);
            });

            httpClientBuilderOptions?.Invoke(builder);

            return services;
        }

        /// <summary>
        /// Uses the same registration pattern for IMyAPICredentialService, which, unlike its
        /// neighbours, has no company or merchant level in its type name. Nothing in the
        /// registration depends on that level.
        /// </summary>
        public static IServiceCollection AddMyAPICredentialService(this IServiceCollection services,
            ServiceLifetime serviceLifetime = ServiceLifetime.Singleton, Action<HttpClient>? httpClientOptions = null, Action<IHttpClientBuilder>? httpClientBuilderOptions = null)
        {
            services.AddSingleton<MyAPICredentialServiceEvents>();
            services.Add(new ServiceDescriptor(typeof(IMyAPICredentialService), typeof(MyAPICredentialService), serviceLifetime));

            var builder = services.AddHttpClient<IMyAPICredentialService, MyAPICredentialService>(typeof(IMyAPICredentialService).FullName, httpClient =>
            {
                httpClientOptions?.Invoke(httpClient);
            });

            httpClientBuilderOptions?.Invoke(builder);

            return services;
        }

        public static IServiceCollection AddPaymentMethodsMerchantLevelService(this IServiceCollection services,
            ServiceLifetime serviceLifetime = ServiceLifetime.Singleton, Action<HttpClient>? httpClientOptions = null, Action<IHttpClientBuilder>? httpClientBuilderOptions = null)
        {
            // Resolving PaymentMethodsMerchantLevelServiceEvents from the provider returns the
            // same object every time, within and across scopes.
            services.AddSingleton<PaymentMethodsMerchantLevelServiceEvents>();
            services.Add(new ServiceDescriptor(typeof(IPaymentMethodsMerchantLevelService), typeof(PaymentMethodsMerchantLevelService), serviceLifetime));

            // Calling this method again for the same interface adds another configure action under
            // the same name, so httpClientOptions would then run twice on each client created for
            // it.
            var builder = services.AddHttpClient<IPaymentMethodsMerchantLevelService, PaymentMethodsMerchantLevelService>(typeof(IPaymentMethodsMerchantLevelService).FullName, httpClient =>
            {
                httpClientOptions?.Invoke(httpClient);
            });

            httpClientBuilderOptions?.Invoke(builder);

            return services;
        }

        public static IServiceCollection AddPayoutSettingsMerchantLevelService(this IServiceCollection services,
            ServiceLifetime serviceLifetime = ServiceLifetime.Singleton, Action<HttpClient>? httpClientOptions = null, Action<IHttpClientBuilder>? httpClientBuilderOptions = null)
        {
            services.AddSingleton<PayoutSettingsMerchantLevelServiceEvents>();
            services.Add(new ServiceDescriptor(typeof(IPayoutSettingsMerchantLevelService), typeof(PayoutSettingsMerchantLevelService), serviceLifetime));

            var builder = services.AddHttpClient<IPayoutSettingsMerchantLevelService, PayoutSettingsMerchantLevelService>(typeof(IPayoutSettingsMerchantLevelService).FullName, httpClient =>
            {
                httpClientOptions?.Invoke(httpClient);
            });

            httpClientBuilderOptions?.Invoke(builder);

            return services;
        }

        public static IServiceCollection AddSplitConfigurationMerchantLevelService(this IServiceCollection services,
            ServiceLifetime serviceLifetime = ServiceLifetime.Singleton, Action<HttpClient>? httpClientOptions = null, Action<IHttpClientBuilder>? httpClientBuilderOptions = null)
        {
            services.AddSingleton<SplitConfigurationMerchantLevelServiceEvents>();
            services.Add(new ServiceDescriptor(typeof(ISplitConfigurationMerchantLevelService), typeof(SplitConfigurationMerchantLevelService), serviceLifetime));

            var builder = services.AddHttpClient<ISplitConfigurationMerchantLevelService, SplitConfigurationMerchantLevelService>(typeof(ISplitConfigurationMerchantLevelService).FullName, httpClient =>
            {
                httpClientOptions?.Invoke(httpClient);
            });

            httpClientBuilderOptions?.Invoke(builder);

            return services;
        }

        public static IServiceCollection AddTerminalActionsCompanyLevelService(this IServiceCollection services,
            ServiceLifetime serviceLifetime = ServiceLifetime.Singleton, Action<HttpClient>? httpClientOptions = null, Action<IHttpClientBuilder>? httpClientBuilderOptions = null)
        {
            services.AddSingleton<TerminalActionsCompanyLevelServiceEvents>();
            services.Add(new ServiceDescriptor(typeof(ITerminalActionsCompanyLevelService), typeof(TerminalActionsCompanyLevelService), serviceLifetime));

            // The company-level and terminal-level terminal-action services get two separate named
            // clients, so their handlers, timeouts and headers stay independent unless the shared
            // callbacks make them equal.
            var builder = services.AddHttpClient<ITerminalActionsCompanyLevelService, TerminalActionsCompanyLevelService>(typeof(ITerminalActionsCompanyLevelService).FullName, httpClient =>
            {
                httpClientOptions?.Invoke(httpClient);
            });

            httpClientBuilderOptions?.Invoke(builder);

            return services;
        }

        public static IServiceCollection AddTerminalActionsTerminalLevelService(this IServiceCollection services,
            ServiceLifetime serviceLifetime = ServiceLifetime.Singleton, Action<HttpClient>? httpClientOptions = null, Action<IHttpClientBuilder>? httpClientBuilderOptions = null)
        {
            // This events singleton is a different type from
            // TerminalActionsCompanyLevelServiceEvents. Each service level has its own events type
            // and its own instance.
            services.AddSingleton<TerminalActionsTerminalLevelServiceEvents>();
            services.Add(new ServiceDescriptor(typeof(ITerminalActionsTerminalLevelService), typeof(TerminalActionsTerminalLevelService), serviceLifetime));

            var builder = services.AddHttpClient<ITerminalActionsTerminalLevelService, TerminalActionsTerminalLevelService>(typeof(ITerminalActionsTerminalLevelService).FullName, httpClient =>
            {
                httpClientOptions?.Invoke(httpClient);
            });

            httpClientBuilderOptions?.Invoke(builder);

            return services;
        }

        public static IServiceCollection AddTerminalOrdersCompanyLevelService(this IServiceCollection services,
            ServiceLifetime serviceLifetime = ServiceLifetime.Singleton, Action<HttpClient>? httpClientOptions = null, Action<IHttpClientBuilder>? httpClientBuilderOptions = null)
        {
            services.AddSingleton<TerminalOrdersCompanyLevelServiceEvents>();
            services.Add(new ServiceDescriptor(typeof(ITerminalOrdersCompanyLevelService), typeof(TerminalOrdersCompanyLevelService), serviceLifetime));

            var builder = services.AddHttpClient<ITerminalOrdersCompanyLevelService, TerminalOrdersCompanyLevelService>(typeof(ITerminalOrdersCompanyLevelService).FullName, httpClient =>
            {
                // This action runs on a client the factory has already built around its handler
                // chain. It can change client properties such as BaseAddress, Timeout and
                // DefaultRequestHeaders, but not the handlers.
                httpClientOptions?.Invoke(httpClient);
            });

            httpClientBuilderOptions?.Invoke(builder);

            return services;
        }

        public static IServiceCollection AddTerminalOrdersMerchantLevelService(this IServiceCollection services,
            ServiceLifetime serviceLifetime = ServiceLifetime.Singleton, Action<HttpClient>? httpClientOptions = null, Action<IHttpClientBuilder>? httpClientBuilderOptions = null)
        {
            services.AddSingleton<TerminalOrdersMerchantLevelServiceEvents>();
            services.Add(new ServiceDescriptor(typeof(ITerminalOrdersMerchantLevelService), typeof(TerminalOrdersMerchantLevelService), serviceLifetime));

            var builder = services.AddHttpClient<ITerminalOrdersMerchantLevelService, TerminalOrdersMerchantLevelService>(typeof(ITerminalOrdersMerchantLevelService).FullName, httpClient =>
            {
                httpClientOptions?.Invoke(httpClient);
            });

            // The callback may call ConfigurePrimaryHttpMessageHandler on this builder to replace
            // the innermost handler for this name alone, for example to set a proxy or a client
            // certificate.
            httpClientBuilderOptions?.Invoke(builder);

            return services;
        }

        /// <summary>
        /// One of four terminal-settings registrations: company, merchant, store and terminal
        /// level. Each gets its own descriptor, events singleton and client name, so none of them
        /// resolves to another.
        /// </summary>
        public static IServiceCollection AddTerminalSettingsCompanyLevelService(this IServiceCollection services,
            ServiceLifetime serviceLifetime = ServiceLifetime.Singleton, Action<HttpClient>? httpClientOptions = null, Action<IHttpClientBuilder>? httpClientBuilderOptions = null)
        {
            services.AddSingleton<TerminalSettingsCompanyLevelServiceEvents>();
            services.Add(new ServiceDescriptor(typeof(ITerminalSettingsCompanyLevelService), typeof(TerminalSettingsCompanyLevelService), serviceLifetime));

            var builder = services.AddHttpClient<ITerminalSettingsCompanyLevelService, TerminalSettingsCompanyLevelService>(typeof(ITerminalSettingsCompanyLevelService).FullName, httpClient =>
            {
                httpClientOptions?.Invoke(httpClient);
            });

            httpClientBuilderOptions?.Invoke(builder);

            return services;
        }

        public static IServiceCollection AddTerminalSettingsMerchantLevelService(this IServiceCollection services,
            ServiceLifetime serviceLifetime = ServiceLifetime.Singleton, Action<HttpClient>? httpClientOptions = null, Action<IHttpClientBuilder>? httpClientBuilderOptions = null)
        {
            services.AddSingleton<TerminalSettingsMerchantLevelServiceEvents>();
            services.Add(new ServiceDescriptor(typeof(ITerminalSettingsMerchantLevelService), typeof(TerminalSettingsMerchantLevelService), serviceLifetime));

            // If the interface's namespace were N, this name would be
            // N.ITerminalSettingsMerchantLevelService, the same string passed to
            // IHttpClientFactory.CreateClient to get a client with this configuration.
            var builder = services.AddHttpClient<ITerminalSettingsMerchantLevelService, TerminalSettingsMerchantLevelService>(typeof(ITerminalSettingsMerchantLevelService).FullName, httpClient =>
            {
                httpClientOptions?.Invoke(httpClient);
            });

            httpClientBuilderOptions?.Invoke(builder);

            return services;
        }

        public static IServiceCollection AddTerminalSettingsStoreLevelService(this IServiceCollection services,
            ServiceLifetime serviceLifetime = ServiceLifetime.Singleton, Action<HttpClient>? httpClientOptions = null, Action<IHttpClientBuilder>? httpClientBuilderOptions = null)
        {
            services.AddSingleton<TerminalSettingsStoreLevelServiceEvents>();
            services.Add(new ServiceDescriptor(typeof(ITerminalSettingsStoreLevelService), typeof(TerminalSettingsStoreLevelService), serviceLifetime));

            var builder = services.AddHttpClient<ITerminalSettingsStoreLevelService, TerminalSettingsStoreLevelService>(typeof(ITerminalSettingsStoreLevelService).FullName, httpClient =>
            {
                httpClientOptions?.Invoke(httpClient);
            });

            // With no builder callback, nothing more is attached, so this client uses the
            // factory's default primary handler with no extra delegating handlers.
            httpClientBuilderOptions?.Invoke(builder);

            return services;
        }

        public static IServiceCollection AddTerminalSettingsTerminalLevelService(this IServiceCollection services,
            ServiceLifetime serviceLifetime = ServiceLifetime.Singleton, Action<HttpClient>? httpClientOptions = null, Action<IHttpClientBuilder>? httpClientBuilderOptions = null)
        {
            services.AddSingleton<TerminalSettingsTerminalLevelServiceEvents>();
            services.Add(new ServiceDescriptor(typeof(ITerminalSettingsTerminalLevelService), typeof(TerminalSettingsTerminalLevelService), serviceLifetime));

            var builder = services.AddHttpClient<ITerminalSettingsTerminalLevelService, TerminalSettingsTerminalLevelService>(typeof(ITerminalSettingsTerminalLevelService).FullName, httpClient =>
            {
                // The action receives only the HttpClient, not its name, so one action shared by
                // the four terminal-settings clients cannot tell which level it is configuring.
                httpClientOptions?.Invoke(httpClient);
            });

            httpClientBuilderOptions?.Invoke(builder);

            return services;
        }

        public static IServiceCollection AddTerminalsTerminalLevelService(this IServiceCollection services,
            ServiceLifetime serviceLifetime = ServiceLifetime.Singleton, Action<HttpClient>? httpClientOptions = null, Action<IHttpClientBuilder>? httpClientBuilderOptions = null)
        {
            // The events type is registered under its concrete class only, not behind an
            // interface, so consumers have to ask for that class.
            services.AddSingleton<TerminalsTerminalLevelServiceEvents>();
            services.Add(new ServiceDescriptor(typeof(ITerminalsTerminalLevelService), typeof(TerminalsTerminalLevelService), serviceLifetime));

            var builder = services.AddHttpClient<ITerminalsTerminalLevelService, TerminalsTerminalLevelService>(typeof(ITerminalsTerminalLevelService).FullName, httpClient =>
            {
                httpClientOptions?.Invoke(httpClient);
            });

            httpClientBuilderOptions?.Invoke(builder);

            return services;
        }

        public static IServiceCollection AddUsersCompanyLevelService(this IServiceCollection services,
            ServiceLifetime serviceLifetime = ServiceLifetime.Singleton, Action<HttpClient>? httpClientOptions = null, Action<IHttpClientBuilder>? httpClientBuilderOptions = null)
        {
            services.AddSingleton<UsersCompanyLevelServiceEvents>();
            services.Add(new ServiceDescriptor(typeof(IUsersCompanyLevelService), typeof(UsersCompanyLevelService), serviceLifetime));

            // Consumers of IUsersCompanyLevelService get an instance whose HttpClient comes from
            // the factory under this name, so configuration registered for this name reaches it.
            var builder = services.AddHttpClient<IUsersCompanyLevelService, UsersCompanyLevelService>(typeof(IUsersCompanyLevelService).FullName, httpClient =>
            {
                httpClientOptions?.Invoke(httpClient);
            });

            httpClientBuilderOptions?.Invoke(builder);

            return services;
        }

        public static IServiceCollection AddUsersMerchantLevelService(this IServiceCollection services,
            ServiceLifetime serviceLifetime = ServiceLifetime.Singleton, Action<HttpClient>? httpClientOptions = null, Action<IHttpClientBuilder>? httpClientBuilderOptions = null)
        {
            services.AddSingleton<UsersMerchantLevelServiceEvents>();
            services.Add(new ServiceDescriptor(typeof(IUsersMerchantLevelService), typeof(UsersMerchantLevelService), serviceLifetime));

            var builder = services.AddHttpClient<IUsersMerchantLevelService, UsersMerchantLevelService>(typeof(IUsersMerchantLevelService).FullName, httpClient =>
            {
                httpClientOptions?.Invoke(httpClient);
            });

            // A callback calling AddHttpMessageHandler with a handler type needs that handler
            // registered in the container separately, because this method registers no handlers.
            httpClientBuilderOptions?.Invoke(builder);

            return services;
        }

        public static IServiceCollection AddWebhooksCompanyLevelService(this IServiceCollection services,
            ServiceLifetime serviceLifetime = ServiceLifetime.Singleton, Action<HttpClient>? httpClientOptions = null, Action<IHttpClientBuilder>? httpClientBuilderOptions = null)
        {
            services.AddSingleton<WebhooksCompanyLevelServiceEvents>();
            services.Add(new ServiceDescriptor(typeof(IWebhooksCompanyLevelService), typeof(WebhooksCompanyLevelService), serviceLifetime));

            // The company-level and merchant-level webhook services register under different
            // names, so a name-based branch in httpClientBuilderOptions can target one without the
            // other.
            var builder = services.AddHttpClient<IWebhooksCompanyLevelService, WebhooksCompanyLevelService>(typeof(IWebhooksCompanyLevelService).FullName, httpClient =>
            {
                httpClientOptions?.Invoke(httpClient);
            });

            httpClientBuilderOptions?.Invoke(builder);

            return services;
        }

        /// <summary>
        /// The last per-service registration and the last call AddAllManagementServices makes. Its
        /// return value ends that chain.
        /// </summary>
        public static IServiceCollection AddWebhooksMerchantLevelService(this IServiceCollection services,
            ServiceLifetime serviceLifetime = ServiceLifetime.Singleton, Action<HttpClient>? httpClientOptions = null, Action<IHttpClientBuilder>? httpClientBuilderOptions = null)
        {
            services.AddSingleton<WebhooksMerchantLevelServiceEvents>();
            services.Add(new ServiceDescriptor(typeof(IWebhooksMerchantLevelService), typeof(WebhooksMerchantLevelService), serviceLifetime));

            var builder = services.AddHttpClient<IWebhooksMerchantLevelService, WebhooksMerchantLevelService>(typeof(IWebhooksMerchantLevelService).FullName, httpClient =>
            {
                httpClientOptions?.Invoke(httpClient);
            });

            httpClientBuilderOptions?.Invoke(builder);

            return services;
        }
    }
}
