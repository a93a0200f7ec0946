/*
 * Registers the Balance Platform API clients with Microsoft dependency injection: one extension
 * method per service, plus one method that calls all 23 in turn. Each per-service method takes the
 * same three steps. It adds a singleton for the service's events type, then an
 * interface-to-implementation descriptor with the caller's lifetime, then a typed HttpClient named
 * after the interface's full type name. The two optional delegates pass unchanged from
 * AddAllBalancePlatformServices into every per-service call, so one HttpClient setup or builder
 * change reaches every client. Every method returns the collection it received, so calls can be
 * chained.
 */
using System;
using Telteno.BalancePlatform.Services;
using Telteno.Capital.Services;
using Microsoft.Extensions.DependencyInjection;

namespace Telteno.BalancePlatform.Extensions
{
    /// <summary>
    /// Extensions for registering release Balance Platform APIs on the IServiceCollection.
    /// </summary>
    public static class ServiceCollectionExtensions
    {
        /// <summary>
        /// Adds all services in the Telteno Balance Platform API.
        /// </summary>
        public static IServiceCollection AddAllBalancePlatformServices(this IServiceCollection services, ServiceLifetime serviceLifetime = ServiceLifetime.Singleton, Action<System.Net.Http.HttpClient> httpClientOptions = null, Action<IHttpClientBuilder> httpClientBuilderOptions = null)
        {
            // Each call below gets the same lifetime and the same delegates. A single
            // httpClientOptions passed here, for example one that sets a base address and a
            // timeout, therefore configures all 23 named clients alike, and a builder delegate
            // runs 23 times, once per client builder. Calling this method and also an individual
            // Add method for the same service registers that service twice.
            AddAccountHoldersService(services, serviceLifetime, httpClientOptions, httpClientBuilderOptions);
            AddAuthorizedCardUsersService(services, serviceLifetime, httpClientOptions, httpClientBuilderOptions);
            AddBalanceAccountsService(services, serviceLifetime, httpClientOptions, httpClientBuilderOptions);
            AddBalancesService(services, serviceLifetime, httpClientOptions, httpClientBuilderOptions);
            AddBankAccountValidationService(services, serviceLifetime, httpClientOptions, httpClientBuilderOptions);
            AddCardOrdersService(services, serviceLifetime, httpClientOptions, httpClientBuilderOptions);
            AddCustomPayoutSchedulesSweepsService(services, serviceLifetime, httpClientOptions, httpClientBuilderOptions);
            AddDirectDebitMandatesService(services, serviceLifetime, httpClientOptions, httpClientBuilderOptions);
            AddGrantAccountsService(services, serviceLifetime, httpClientOptions, httpClientBuilderOptions);
            AddGrantOffersService(services, serviceLifetime, httpClientOptions, httpClientBuilderOptions);
            AddManageCardPINService(services, serviceLifetime, httpClientOptions, httpClientBuilderOptions);
            AddManageSCADevicesService(services, serviceLifetime, httpClientOptions, httpClientBuilderOptions);
            AddManagedPayoutSchedulesService(services, serviceLifetime, httpClientOptions, httpClientBuilderOptions);
            AddNetworkTokensService(services, serviceLifetime, httpClientOptions, httpClientBuilderOptions);
            AddPaymentInstrumentGroupsService(services, serviceLifetime, httpClientOptions, httpClientBuilderOptions);
            AddPaymentInstrumentsService(services, serviceLifetime, httpClientOptions, httpClientBuilderOptions);
            AddPlatformService(services, serviceLifetime, httpClientOptions, httpClientBuilderOptions);
            AddSCAAssociationManagementService(services, serviceLifetime, httpClientOptions, httpClientBuilderOptions);
            AddSCADeviceManagementService(services, serviceLifetime, httpClientOptions, httpClientBuilderOptions);
            AddTransactionRulesService(services, serviceLifetime, httpClientOptions, httpClientBuilderOptions);
            AddTransferLimitsBalanceAccountLevelService(services, serviceLifetime, httpClientOptions, httpClientBuilderOptions);
            AddTransferLimitsBalancePlatformLevelService(services, serviceLifetime, httpClientOptions, httpClientBuilderOptions);
            AddTransferRoutesService(services, serviceLifetime, httpClientOptions, httpClientBuilderOptions);
            
            // Returning the caller's own collection lets startup code chain more registrations
            // after this call.
            return services;
        }
        
        /// <summary>
        /// Registers <see cref="BalancePlatform.Services.IAccountHoldersService"/> to the service collection.
        /// </summary>
        public static IServiceCollection AddAccountHoldersService(this IServiceCollection services, ServiceLifetime serviceLifetime = ServiceLifetime.Singleton, Action<System.Net.Http.HttpClient> httpClientOptions = null, Action<IHttpClientBuilder> httpClientBuilderOptions = null)
        {
            // The events type is registered as a singleton whatever serviceLifetime is, so a
            // Transient or Scoped service still shares one events instance across the container.
            // AddSingleton does not check for an existing entry, so calling this method twice adds
            // a second descriptor.
            services.AddSingleton<AccountHoldersServiceEvents>();
    
            // The lifetime argument governs only this descriptor. With the default Singleton the
            // container builds one AccountHoldersService; Scoped gives one per scope and Transient
            // one per resolution.
            services.Add(new ServiceDescriptor(typeof(IAccountHoldersService), typeof(AccountHoldersService), serviceLifetime));
            // The client name is the interface's namespace-qualified type name, which keeps each
            // service's HttpClient configuration apart from the others in this class.
            // IHttpClientFactory.CreateClient with that same name also yields this configured
            // client.
            IHttpClientBuilder httpClientBuilder =
                services.AddHttpClient<IAccountHoldersService, AccountHoldersService>(typeof(IAccountHoldersService).FullName, httpClient =>
                {
                    // The lambda does not run here; the factory invokes it each time it creates
                    // the named client. An exception from the captured delegate therefore appears
                    // when the client is created, not at registration. A null delegate leaves the
                    // client with the factory defaults.
                    httpClientOptions?.Invoke(httpClient);
                });
    
            // Runs once, right away, with the builder for this named client, which is why it must
            // come after AddHttpClient. It can attach message handlers or change handler lifetime.
            // If it throws, the registrations already added above stay in the collection.
            httpClientBuilderOptions?.Invoke(httpClientBuilder);
            
            return services;  
        }
        
        /// <summary>
        /// Registers <see cref="BalancePlatform.Services.IAuthorizedCardUsersService"/> to the service collection.
        /// </summary>
        public static IServiceCollection AddAuthorizedCardUsersService(this IServiceCollection services, ServiceLifetime serviceLifetime = ServiceLifetime.Singleton, Action<System.Net.Http.HttpClient> httpClientOptions = null, Action<IHttpClientBuilder> httpClientBuilderOptions = null)
        {
            // Because the events registration ignores serviceLifetime, passing
            // ServiceLifetime.Transient yields a new AuthorizedCardUsersService per resolution but
            // one shared AuthorizedCardUsersServiceEvents instance.
            services.AddSingleton<AuthorizedCardUsersServiceEvents>();
    
            services.Add(new ServiceDescriptor(typeof(IAuthorizedCardUsersService), typeof(AuthorizedCardUsersService), serviceLifetime));
            IHttpClientBuilder httpClientBuilder =
                services.AddHttpClient<IAuthorizedCardUsersService, AuthorizedCardUsersService>(typeof(IAuthorizedCardUsersService).FullName, httpClient =>
                {
                    // Only the HttpClient instance is passed in. Settings that differ per service
                    // need their own call with their own delegate, since
                    // AddAllBalancePlatformServices hands every service the same one.
                    httpClientOptions?.Invoke(httpClient);
                });
    
            httpClientBuilderOptions?.Invoke(httpClientBuilder);
            
            return services;  
        }
        
        /// <summary>
        /// Registers <see cref="BalancePlatform.Services.IBalanceAccountsService"/> to the service collection.
        /// </summary>
        public static IServiceCollection AddBalanceAccountsService(this IServiceCollection services, ServiceLifetime serviceLifetime = ServiceLifetime.Singleton, Action<System.Net.Http.HttpClient> httpClientOptions = null, Action<IHttpClientBuilder> httpClientBuilderOptions = null)
        {
            services.AddSingleton<BalanceAccountsServiceEvents>();
    
            // The descriptor links the interface to the concrete type by Type objects, so the
            // container chooses a BalanceAccountsService constructor and resolves its parameters
            // when the service is first requested.
            services.Add(new ServiceDescriptor(typeof(IBalanceAccountsService), typeof(BalanceAccountsService), serviceLifetime));
            IHttpClientBuilder httpClientBuilder =
                services.AddHttpClient<IBalanceAccountsService, BalanceAccountsService>(typeof(IBalanceAccountsService).FullName, httpClient =>
                {
                    httpClientOptions?.Invoke(httpClient);
                });
    
            // The null-conditional call skips a null builder delegate, leaving the builder with
            // only what AddHttpClient set up.
            httpClientBuilderOptions?.Invoke(httpClientBuilder);
            
            return services;  
        }
        
        /// <summary>
        /// Registers <see cref="BalancePlatform.Services.IBalancesService"/> to the service collection.
        /// </summary>
        public static IServiceCollection AddBalancesService(this IServiceCollection services, ServiceLifetime serviceLifetime = ServiceLifetime.Singleton, Action<System.Net.Http.HttpClient> httpClientOptions = null, Action<IHttpClientBuilder> httpClientBuilderOptions = null)
        {
            // A null services argument makes this first call throw ArgumentNullException, before
            // anything for IBalancesService is registered.
            services.AddSingleton<BalancesServiceEvents>();
    
            services.Add(new ServiceDescriptor(typeof(IBalancesService), typeof(BalancesService), serviceLifetime));
            // The name comes from IBalancesService, not from the implementation. A second call to
            // this method therefore configures the same named client, and both httpClientOptions
            // delegates run, in registration order, when the client is created.
            IHttpClientBuilder httpClientBuilder =
                services.AddHttpClient<IBalancesService, BalancesService>(typeof(IBalancesService).FullName, httpClient =>
                {
                    httpClientOptions?.Invoke(httpClient);
                });
    
            httpClientBuilderOptions?.Invoke(httpClientBuilder);
            
            return services;  
        }

        /// <summary>
        /// Registers <see cref="BalancePlatform.Services.IBankAccountValidationService"/> to the service collection.
        /// </summary>
        public static IServiceCollection AddBankAccountValidationService(this IServiceCollection services, ServiceLifetime serviceLifetime = ServiceLifetime.Singleton, Action<System.Net.Http.HttpClient> httpClientOptions = null, Action<IHttpClientBuilder> httpClientBuilderOptions = null)
        {
            services.AddSingleton<BankAccountValidationServiceEvents>();
    
            // With ServiceLifetime.Scoped, each scope gets its own BankAccountValidationService,
            // while the events singleton above is shared by all scopes.
            services.Add(new ServiceDescriptor(typeof(IBankAccountValidationService), typeof(BankAccountValidationService), serviceLifetime));
            IHttpClientBuilder httpClientBuilder =
                services.AddHttpClient<IBankAccountValidationService, BankAccountValidationService>(typeof(IBankAccountValidationService).FullName, httpClient =>
                {
                    // The closure keeps a reference to httpClientOptions, so the caller's
                    // delegate, and anything it captures, lives as long as this registration.
                    httpClientOptions?.Invoke(httpClient);
                });
    
            httpClientBuilderOptions?.Invoke(httpClientBuilder);
            
            return services;  
        }
        
        /// <summary>
        /// Registers <see cref="BalancePlatform.Services.ICardOrdersService"/> to the service collection.
        /// </summary>
        public static IServiceCollection AddCardOrdersService(this IServiceCollection services, ServiceLifetime serviceLifetime = ServiceLifetime.Singleton, Action<System.Net.Http.HttpClient> httpClientOptions = null, Action<IHttpClientBuilder> httpClientBuilderOptions = null)
        {
            // The container resolves by type, so adding the events entry before the service
            // descriptor does not change which instances get built.
            services.AddSingleton<CardOrdersServiceEvents>();
    
            services.Add(new ServiceDescriptor(typeof(ICardOrdersService), typeof(CardOrdersService), serviceLifetime));
            IHttpClientBuilder httpClientBuilder =
                services.AddHttpClient<ICardOrdersService, CardOrdersService>(typeof(ICardOrdersService).FullName, httpClient =>
                {
                    httpClientOptions?.Invoke(httpClient);
                });
    
            // This could add a logging or retry DelegatingHandler to the card orders client. It
            // runs during registration, before any service provider exists.
            httpClientBuilderOptions?.Invoke(httpClientBuilder);
            
            return services;  
        }
        
        /// <summary>
        /// Registers <see cref="BalancePlatform.Services.ICustomPayoutSchedulesSweepsService"/> to the service collection.
        /// </summary>
        public static IServiceCollection AddCustomPayoutSchedulesSweepsService(this IServiceCollection services, ServiceLifetime serviceLifetime = ServiceLifetime.Singleton, Action<System.Net.Http.HttpClient> httpClientOptions = null, Action<IHttpClientBuilder> httpClientBuilderOptions = null)
        {
            // Each per-service method adds its own events type, so AddAllBalancePlatformServices
            // places 23 distinct events singletons in the container, one per service.
            services.AddSingleton<CustomPayoutSchedulesSweepsServiceEvents>();
    
            services.Add(new ServiceDescriptor(typeof(ICustomPayoutSchedulesSweepsService), typeof(CustomPayoutSchedulesSweepsService), serviceLifetime));
            IHttpClientBuilder httpClientBuilder =
                services.AddHttpClient<ICustomPayoutSchedulesSweepsService, CustomPayoutSchedulesSweepsService>(typeof(ICustomPayoutSchedulesSweepsService).FullName, httpClient =>
                {
                    httpClientOptions?.Invoke(httpClient);
                });
    
            // The builder is not returned, so further handler setup for this client must happen
            // inside this delegate or by addressing the client again by its name.
            httpClientBuilderOptions?.Invoke(httpClientBuilder);
            
            return services;  
        }

        /// <summary>
        /// Registers <see cref="BalancePlatform.Services.IDirectDebitMandatesService"/> to the service collection.
        /// </summary>
        public static IServiceCollection AddDirectDebitMandatesService(this IServiceCollection services, ServiceLifetime serviceLifetime = ServiceLifetime.Singleton, Action<System.Net.Http.HttpClient> httpClientOptions = null, Action<IHttpClientBuilder> httpClientBuilderOptions = null)
        {
            services.AddSingleton<DirectDebitMandatesServiceEvents>();
    
            // Under the default Singleton lifetime the instance lives as long as the root
            // provider, so any scoped dependency it takes is held for that whole time.
            services.Add(new ServiceDescriptor(typeof(IDirectDebitMandatesService), typeof(DirectDebitMandatesService), serviceLifetime));
            IHttpClientBuilder httpClientBuilder =
                services.AddHttpClient<IDirectDebitMandatesService, DirectDebitMandatesService>(typeof(IDirectDebitMandatesService).FullName, httpClient =>
                {
                    // When httpClientOptions is null the invocation is skipped, and BaseAddress,
                    // Timeout and default headers stay as the factory sets them.
                    httpClientOptions?.Invoke(httpClient);
                });
    
            httpClientBuilderOptions?.Invoke(httpClientBuilder);
            
            return services;  
        }

        /// <summary>
        /// Registers <see cref="BalancePlatform.Services.IGrantAccountsService"/> to the service collection.
        /// </summary>
        public static IServiceCollection AddGrantAccountsService(this IServiceCollection services, ServiceLifetime serviceLifetime = ServiceLifetime.Singleton, Action<System.Net.Http.HttpClient> httpClientOptions = null, Action<IHttpClientBuilder> httpClientBuilderOptions = null)
        {
            services.AddSingleton<GrantAccountsServiceEvents>();
    
            // The descriptor is added, not tried, so an earlier IGrantAccountsService registration
            // stays in the collection. A single-service lookup takes the most recently added
            // entry, while an enumeration returns all of them.
            services.Add(new ServiceDescriptor(typeof(IGrantAccountsService), typeof(GrantAccountsService), serviceLifetime));
            IHttpClientBuilder httpClientBuilder =
                services.AddHttpClient<IGrantAccountsService, GrantAccountsService>(typeof(IGrantAccountsService).FullName, httpClient =>
                {
                    httpClientOptions?.Invoke(httpClient);
                });
    
            // Builder settings applied here affect only this client, because the builder is bound
            // to this one name.
            httpClientBuilderOptions?.Invoke(httpClientBuilder);
            
            return services;  
        }
        
        /// <summary>
        /// Registers <see cref="BalancePlatform.Services.IGrantOffersService"/> to the service collection.
        /// </summary>
        public static IServiceCollection AddGrantOffersService(this IServiceCollection services, ServiceLifetime serviceLifetime = ServiceLifetime.Singleton, Action<System.Net.Http.HttpClient> httpClientOptions = null, Action<IHttpClientBuilder> httpClientBuilderOptions = null)
        {
            // AddSingleton with one type argument registers the concrete GrantOffersServiceEvents
            // as its own service type, so consumers must request the class itself.
            services.AddSingleton<GrantOffersServiceEvents>();
    
            services.Add(new ServiceDescriptor(typeof(IGrantOffersService), typeof(GrantOffersService), serviceLifetime));
            IHttpClientBuilder httpClientBuilder =
                services.AddHttpClient<IGrantOffersService, GrantOffersService>(typeof(IGrantOffersService).FullName, httpClient =>
                {
                    // Settings applied here, such as a default request header, are applied to
                    // every HttpClient the factory creates under this name, because the delegate
                    // runs at each creation.
                    httpClientOptions?.Invoke(httpClient);
                });
    
            httpClientBuilderOptions?.Invoke(httpClientBuilder);
            
            return services;  
        }
        
        /// <summary>
        /// Registers <see cref="BalancePlatform.Services.IManageCardPINService"/> to the service collection.
        /// </summary>
        public static IServiceCollection AddManageCardPINService(this IServiceCollection services, ServiceLifetime serviceLifetime = ServiceLifetime.Singleton, Action<System.Net.Http.HttpClient> httpClientOptions = null, Action<IHttpClientBuilder> httpClientBuilderOptions = null)
        {
            services.AddSingleton<ManageCardPINServiceEvents>();
    
            // The concrete type needs a constructor the container can satisfy from registered
            // services. If none fits, the error shows up at resolution, since adding a descriptor
            // checks nothing.
            services.Add(new ServiceDescriptor(typeof(IManageCardPINService), typeof(ManageCardPINService), serviceLifetime));
            IHttpClientBuilder httpClientBuilder =
                services.AddHttpClient<IManageCardPINService, ManageCardPINService>(typeof(IManageCardPINService).FullName, httpClient =>
                {
                    // When the same httpClientOptions goes to several Add methods, each named
                    // client gets it applied separately; the delegate object itself is shared.
                    httpClientOptions?.Invoke(httpClient);
                });
    
            httpClientBuilderOptions?.Invoke(httpClientBuilder);
            
            return services;  
        }
        
        /// <summary>
        /// Registers <see cref="BalancePlatform.Services.IManageSCADevicesService"/> to the service collection.
        /// </summary>
        public static IServiceCollection AddManageSCADevicesService(this IServiceCollection services, ServiceLifetime serviceLifetime = ServiceLifetime.Singleton, Action<System.Net.Http.HttpClient> httpClientOptions = null, Action<IHttpClientBuilder> httpClientBuilderOptions = null)
        {
            // The per-method events registration means calling only this method, without
            // AddAllBalancePlatformServices, still leaves ManageSCADevicesServiceEvents
            // resolvable.
            services.AddSingleton<ManageSCADevicesServiceEvents>();
    
            services.Add(new ServiceDescriptor(typeof(IManageSCADevicesService), typeof(ManageSCADevicesService), serviceLifetime));
            IHttpClientBuilder httpClientBuilder =
                services.AddHttpClient<IManageSCADevicesService, ManageSCADevicesService>(typeof(IManageSCADevicesService).FullName, httpClient =>
                {
                    httpClientOptions?.Invoke(httpClient);
                });
    
            // By this point AddHttpClient has registered the name, so the builder already refers
            // to this service's client.
            httpClientBuilderOptions?.Invoke(httpClientBuilder);
            
            return services;  
        }
        
        /// <summary>
        /// Registers <see cref="BalancePlatform.Services.IManagedPayoutSchedulesService"/> to the service collection.
        /// </summary>
        public static IServiceCollection AddManagedPayoutSchedulesService(this IServiceCollection services, ServiceLifetime serviceLifetime = ServiceLifetime.Singleton, Action<System.Net.Http.HttpClient> httpClientOptions = null, Action<IHttpClientBuilder> httpClientBuilderOptions = null)
        {
            services.AddSingleton<ManagedPayoutSchedulesServiceEvents>();
    
            // For example, AddManagedPayoutSchedulesService(services, ServiceLifetime.Transient)
            // makes this descriptor build a new ManagedPayoutSchedulesService on each resolution
            // of IManagedPayoutSchedulesService.
            services.Add(new ServiceDescriptor(typeof(IManagedPayoutSchedulesService), typeof(ManagedPayoutSchedulesService), serviceLifetime));
            IHttpClientBuilder httpClientBuilder =
                services.AddHttpClient<IManagedPayoutSchedulesService, ManagedPayoutSchedulesService>(typeof(IManagedPayoutSchedulesService).FullName, httpClient =>
                {
                    httpClientOptions?.Invoke(httpClient);
                });
    
            // Calling this method twice with two builder delegates runs each on a builder for the
            // same named client, so their handler additions accumulate.
            httpClientBuilderOptions?.Invoke(httpClientBuilder);
            
            return services;  
        }
        
        /// <summary>
        /// Registers <see cref="BalancePlatform.Services.INetworkTokensService"/> to the service collection.
        /// </summary>
        public static IServiceCollection AddNetworkTokensService(this IServiceCollection services, ServiceLifetime serviceLifetime = ServiceLifetime.Singleton, Action<System.Net.Http.HttpClient> httpClientOptions = null, Action<IHttpClientBuilder> httpClientBuilderOptions = null)
        {
            services.AddSingleton<NetworkTokensServiceEvents>();
    
            // serviceLifetime is passed through unchecked; Singleton, Scoped and Transient are all
            // accepted.
            services.Add(new ServiceDescriptor(typeof(INetworkTokensService), typeof(NetworkTokensService), serviceLifetime));
            IHttpClientBuilder httpClientBuilder =
                services.AddHttpClient<INetworkTokensService, NetworkTokensService>(typeof(INetworkTokensService).FullName, httpClient =>
                {
                    // The factory, not this method, creates and owns the HttpClient handed to the
                    // lambda; the delegate only adjusts its settings.
                    httpClientOptions?.Invoke(httpClient);
                });
    
            httpClientBuilderOptions?.Invoke(httpClientBuilder);
            
            return services;  
        }

        /// <summary>
        /// Registers <see cref="BalancePlatform.Services.IPaymentInstrumentGroupsService"/> to the service collection.
        /// </summary>
        public static IServiceCollection AddPaymentInstrumentGroupsService(this IServiceCollection services, ServiceLifetime serviceLifetime = ServiceLifetime.Singleton, Action<System.Net.Http.HttpClient> httpClientOptions = null, Action<IHttpClientBuilder> httpClientBuilderOptions = null)
        {
            services.AddSingleton<PaymentInstrumentGroupsServiceEvents>();
    
            // The typed-client registration below targets the same interface that this descriptor
            // maps to PaymentInstrumentGroupsService.
            services.Add(new ServiceDescriptor(typeof(IPaymentInstrumentGroupsService), typeof(PaymentInstrumentGroupsService), serviceLifetime));
            IHttpClientBuilder httpClientBuilder =
                services.AddHttpClient<IPaymentInstrumentGroupsService, PaymentInstrumentGroupsService>(typeof(IPaymentInstrumentGroupsService).FullName, httpClient =>
                {
                    httpClientOptions?.Invoke(httpClient);
                });
    
            // This runs before the method returns, so a failure inside the delegate surfaces
            // directly to the code calling AddPaymentInstrumentGroupsService.
            httpClientBuilderOptions?.Invoke(httpClientBuilder);
            
            return services;  
        }
        
        /// <summary>
        /// Registers <see cref="BalancePlatform.Services.IPaymentInstrumentsService"/> to the service collection.
        /// </summary>
        public static IServiceCollection AddPaymentInstrumentsService(this IServiceCollection services, ServiceLifetime serviceLifetime = ServiceLifetime.Singleton, Action<System.Net.Http.HttpClient> httpClientOptions = null, Action<IHttpClientBuilder> httpClientBuilderOptions = null)
        {
            services.AddSingleton<PaymentInstrumentsServiceEvents>();
    
            services.Add(new ServiceDescriptor(typeof(IPaymentInstrumentsService), typeof(PaymentInstrumentsService), serviceLifetime));
            // The PaymentInstruments and PaymentInstrumentGroups clients get different names
            // because their interfaces differ, so handlers added to one never reach the other.
            IHttpClientBuilder httpClientBuilder =
                services.AddHttpClient<IPaymentInstrumentsService, PaymentInstrumentsService>(typeof(IPaymentInstrumentsService).FullName, httpClient =>
                {
                    httpClientOptions?.Invoke(httpClient);
                });
    
            // When called from AddAllBalancePlatformServices, this is the same builder delegate
            // that every other client's builder received.
            httpClientBuilderOptions?.Invoke(httpClientBuilder);
            
            return services;  
        }
        
        /// <summary>
        /// Registers <see cref="BalancePlatform.Services.IPlatformService"/> to the service collection.
        /// </summary>
        public static IServiceCollection AddPlatformService(this IServiceCollection services, ServiceLifetime serviceLifetime = ServiceLifetime.Singleton, Action<System.Net.Http.HttpClient> httpClientOptions = null, Action<IHttpClientBuilder> httpClientBuilderOptions = null)
        {
            services.AddSingleton<PlatformServiceEvents>();
    
            // With default arguments, AddPlatformService(services) yields one PlatformService, one
            // PlatformServiceEvents and a named HttpClient left at factory defaults.
            services.Add(new ServiceDescriptor(typeof(IPlatformService), typeof(PlatformService), serviceLifetime));
            IHttpClientBuilder httpClientBuilder =
                services.AddHttpClient<IPlatformService, PlatformService>(typeof(IPlatformService).FullName, httpClient =>
                {
                    httpClientOptions?.Invoke(httpClient);
                });
    
            // Unlike httpClientOptions, this delegate is not deferred; it acts on the builder
            // during this call only.
            httpClientBuilderOptions?.Invoke(httpClientBuilder);
            
            return services;  
        }
        
        /// <summary>
        /// Registers <see cref="BalancePlatform.Services.ISCAAssociationManagementService"/> to the service collection.
        /// </summary>
        public static IServiceCollection AddSCAAssociationManagementService(this IServiceCollection services, ServiceLifetime serviceLifetime = ServiceLifetime.Singleton, Action<System.Net.Http.HttpClient> httpClientOptions = null, Action<IHttpClientBuilder> httpClientBuilderOptions = null)
        {
            // Registered ahead of the service so the events singleton is in the collection whether
            // or not the HttpClient registration below succeeds.
            services.AddSingleton<SCAAssociationManagementServiceEvents>();
    
            services.Add(new ServiceDescriptor(typeof(ISCAAssociationManagementService), typeof(SCAAssociationManagementService), serviceLifetime));
            IHttpClientBuilder httpClientBuilder =
                services.AddHttpClient<ISCAAssociationManagementService, SCAAssociationManagementService>(typeof(ISCAAssociationManagementService).FullName, httpClient =>
                {
                    // Any base address or header set here applies only to the client named after
                    // ISCAAssociationManagementService.
                    httpClientOptions?.Invoke(httpClient);
                });
    
            httpClientBuilderOptions?.Invoke(httpClientBuilder);
            
            return services;  
        }

        /// <summary>
        /// Registers <see cref="BalancePlatform.Services.ISCADeviceManagementService"/> to the service collection.
        /// </summary>
        public static IServiceCollection AddSCADeviceManagementService(this IServiceCollection services, ServiceLifetime serviceLifetime = ServiceLifetime.Singleton, Action<System.Net.Http.HttpClient> httpClientOptions = null, Action<IHttpClientBuilder> httpClientBuilderOptions = null)
        {
            services.AddSingleton<SCADeviceManagementServiceEvents>();
    
            // The SCA association and SCA device services are registered under separate
            // interfaces, so each gets its own descriptor, lifetime and named client.
            services.Add(new ServiceDescriptor(typeof(ISCADeviceManagementService), typeof(SCADeviceManagementService), serviceLifetime));
            IHttpClientBuilder httpClientBuilder =
                services.AddHttpClient<ISCADeviceManagementService, SCADeviceManagementService>(typeof(ISCADeviceManagementService).FullName, httpClient =>
                {
                    httpClientOptions?.Invoke(httpClient);
                });
    
            // A builder delegate that throws stops this method after the events singleton, the
            // descriptor and the named client have all been added.
            httpClientBuilderOptions?.Invoke(httpClientBuilder);
            
            return services;  
        }

        /// <summary>
        /// Registers <see cref="BalancePlatform.Services.ITransactionRulesService"/> to the service collection.
        /// </summary>
        public static IServiceCollection AddTransactionRulesService(this IServiceCollection services, ServiceLifetime serviceLifetime = ServiceLifetime.Singleton, Action<System.Net.Http.HttpClient> httpClientOptions = null, Action<IHttpClientBuilder> httpClientBuilderOptions = null)
        {
            services.AddSingleton<TransactionRulesServiceEvents>();
    
            // As with the other services, the caller's lifetime applies here while the events type
            // above is fixed as a singleton.
            services.Add(new ServiceDescriptor(typeof(ITransactionRulesService), typeof(TransactionRulesService), serviceLifetime));
            IHttpClientBuilder httpClientBuilder =
                services.AddHttpClient<ITransactionRulesService, TransactionRulesService>(typeof(ITransactionRulesService).FullName, httpClient =>
                {
                    // The delegate sees a fresh HttpClient each time the factory creates one for
                    // this name, so changes made in one call do not carry over to the next.
                    httpClientOptions?.Invoke(httpClient);
                });
    
            httpClientBuilderOptions?.Invoke(httpClientBuilder);
            
            return services;  
        }

        /// <summary>
        /// Registers <see cref="BalancePlatform.Services.ITransferLimitsBalanceAccountLevelService"/> to the service collection.
        /// </summary>
        public static IServiceCollection AddTransferLimitsBalanceAccountLevelService(this IServiceCollection services, ServiceLifetime serviceLifetime = ServiceLifetime.Singleton, Action<System.Net.Http.HttpClient> httpClientOptions = null, Action<IHttpClientBuilder> httpClientBuilderOptions = null)
        {
            services.AddSingleton<TransferLimitsBalanceAccountLevelServiceEvents>();
    
            // The account-level and platform-level transfer limit services use different
            // interfaces, so they are two independent registrations with separate lifetimes.
            services.Add(new ServiceDescriptor(typeof(ITransferLimitsBalanceAccountLevelService), typeof(TransferLimitsBalanceAccountLevelService), serviceLifetime));
            IHttpClientBuilder httpClientBuilder =
                services.AddHttpClient<ITransferLimitsBalanceAccountLevelService, TransferLimitsBalanceAccountLevelService>(typeof(ITransferLimitsBalanceAccountLevelService).FullName, httpClient =>
                {
                    httpClientOptions?.Invoke(httpClient);
                });
    
            // Handler changes made here stay on the account-level client; the platform-level
            // client gets its own builder call.
            httpClientBuilderOptions?.Invoke(httpClientBuilder);
            
            return services;  
        }
        
        /// <summary>
        /// Registers <see cref="BalancePlatform.Services.ITransferLimitsBalancePlatformLevelService"/> to the service collection.
        /// </summary>
        public static IServiceCollection AddTransferLimitsBalancePlatformLevelService(this IServiceCollection services, ServiceLifetime serviceLifetime = ServiceLifetime.Singleton, Action<System.Net.Http.HttpClient> httpClientOptions = null, Action<IHttpClientBuilder> httpClientBuilderOptions = null)
        {
            services.AddSingleton<TransferLimitsBalancePlatformLevelServiceEvents>();
    
            // With the default Singleton lifetime, a single
            // TransferLimitsBalancePlatformLevelService is shared by every consumer in the
            // provider.
            services.Add(new ServiceDescriptor(typeof(ITransferLimitsBalancePlatformLevelService), typeof(TransferLimitsBalancePlatformLevelService), serviceLifetime));
            IHttpClientBuilder httpClientBuilder =
                services.AddHttpClient<ITransferLimitsBalancePlatformLevelService, TransferLimitsBalancePlatformLevelService>(typeof(ITransferLimitsBalancePlatformLevelService).FullName, httpClient =>
                {
                    // A null httpClientOptions costs nothing at creation time beyond the skipped
                    // null check.
                    httpClientOptions?.Invoke(httpClient);
                });
    
            httpClientBuilderOptions?.Invoke(httpClientBuilder);
            
            return services;  
        }
        
        /// <summary>
        /// Registers <see cref="BalancePlatform.Services.ITransferRoutesService"/> to the service collection.
        /// </summary>
        public static IServiceCollection AddTransferRoutesService(this IServiceCollection services, ServiceLifetime serviceLifetime = ServiceLifetime.Singleton, Action<System.Net.Http.HttpClient> httpClientOptions = null, Action<IHttpClientBuilder> httpClientBuilderOptions = null)
        {
            // Last of the registrations made by AddAllBalancePlatformServices; its events
            // singleton is added just like the others.
            services.AddSingleton<TransferRoutesServiceEvents>();
    
            services.Add(new ServiceDescriptor(typeof(ITransferRoutesService), typeof(TransferRoutesService), serviceLifetime));
            IHttpClientBuilder httpClientBuilder =
                services.AddHttpClient<ITransferRoutesService, TransferRoutesService>(typeof(ITransferRoutesService).FullName, httpClient =>
                {
                    // The delegate captured here is the same one every earlier client received
                    // when registration goes through AddAllBalancePlatformServices.
                    httpClientOptions?.Invoke(httpClient);
                });
    
            httpClientBuilderOptions?.Invoke(httpClientBuilder);
            
            // Returning services lets a caller chain, for example, AddTransferRoutesService
            // followed by another Add method in one expression.
            return services;  
        }
    }
}
