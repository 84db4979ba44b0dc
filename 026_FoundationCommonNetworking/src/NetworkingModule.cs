/*
 * Registers the networking services as singletons with the given registrar. These cover interface
 * listing, discovery, WLAN, security, internet connection checks, DNS parsing and caching, and
 * static routes.
 */
using System;
using Foundation.Annotations;
using Foundation.Common.Networking.DomainName;
using Foundation.Common.Networking.DomainName.Internal;
using Foundation.Vpn.Sdk;

namespace Foundation.Common.Networking
{
    /// <summary>
    /// Provides a networking service module.
    /// </summary>
    public sealed class NetworkingModule : IServiceModule
    {
        /// <inheritdoc />
        public void Register([NotNull] IServiceRegistrar registrar)
        {
            Check.NotNull(registrar, nameof(registrar));

            registrar.RegisterSingleton<INetworkInterfaceCatalog, NetworkInterfaceCatalog>();
            registrar.RegisterSingleton<INetworkDiscoveryManager, NetworkDiscoveryManager>();
            registrar.RegisterSingleton<IWlanService, WlanService>();
            registrar.RegisterSingleton<INetworkSecurityService, NetworkSecurityService>();

            registrar.RegisterSingleton<IInternetConnectionCheckingStrategy, NetworkAwarenessServiceInternetConnectionCheckingStrategy>();
            // The DNS probe is registered, and the connection check is wrapped in the fallback
            // decorator, only on OS version 6.1. On every other version the network-awareness
            // strategy is used on its own.
            if (Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor == 1)
            {
                registrar.RegisterSingleton<DnsProbeInternetConnectionCheckingStrategy>();
                // This is registered after the base strategy, so that an implementation of the
                // interface already exists for the decorator to wrap.
                registrar.RegisterSingletonDecorator<IInternetConnectionCheckingStrategy, FallbackInternetConnectionCheckingStrategy>();
            }

            registrar.RegisterSingleton<IDnsPacketParser, DnsPacketParser>();
            registrar.RegisterSingleton<IDnsCacheService, DnsCacheService>();

            registrar.RegisterSingleton<IStaticRouteService, StaticRouteService>();
            // This decorator targets the same interface as StaticRouteService, so it must follow
            // that registration.
            registrar.RegisterSingletonDecorator<IStaticRouteService, PruneStaticRouteServiceDecorator>();
        }
    }
}
