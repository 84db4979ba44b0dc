/*
 * Adds and removes routes that send individual destination addresses through the primary network
 * adapter's default gateway. BypassRouteService asks the nested NetworkAdapterContext for a cached
 * metric and gateway matching the destination's address family. It passes those values, the
 * adapter index and a prefix built from the destination to the static route service. The context
 * refreshes its cache under a lock each time the adapter info service raises InfoChanged. Until
 * the first such event the cache is empty, so every add or delete returns false; Dispose
 * unsubscribes from that event.
 */
using Foundation.Annotations;
using Foundation.Common.Networking;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using NLog;
using INetworkAdapterInfoService = Foundation.Vpn.Networking.INetworkAdapterInfoService;
using System.Globalization;

namespace Foundation.Firewall.Modules.BypassDomains
{
    internal sealed class BypassRouteService : IBypassRouteService, IDisposable
    {
        private static readonly ILogger Log = LogManager.GetCurrentClassLogger();

        private readonly IStaticRouteService _routeService;
        /// <summary>
        /// Created and owned here, and released in Dispose, which detaches it from the adapter info
        /// service's InfoChanged event.
        /// </summary>
        private readonly NetworkAdapterContext _networkAdapterContext;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public BypassRouteService([NotNull] IStaticRouteService staticRouteService, [NotNull] INetworkAdapterInfoService networkAdapterInfoService)
        {
            Check.NotNull(staticRouteService, nameof(staticRouteService));
            Check.NotNull(networkAdapterInfoService, nameof(networkAdapterInfoService));

            _routeService = staticRouteService;
            _networkAdapterContext = new NetworkAdapterContext(networkAdapterInfoService);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AddBypassRoute([NotNull] IPAddress destination)
        {
            Check.NotNull(destination, nameof(destination));

            Log.Trace(CultureInfo.InvariantCulture, "[{0}] Bypassing domain {1}...", "QuickBypassCoordinator", destination);
            // With no cached entry for the family, the method logs a warning and returns false.
            // That happens before the first refresh, after a failed collection, or for IPv6 when
            // the OS lacks IPv6.
            if (_networkAdapterContext.TryGetInfo(destination.AddressFamily, out var info))
            {
                var (metric, gateway) = info;
                var result = _routeService.AddRoute(IPNetworkPrefix.CreateDirect(destination), gateway, _networkAdapterContext.Index, metric);

                // The check queries the system routing table, so it runs only when warnings would
                // be logged. It warns only if the route was added but the best interface for the
                // destination differs from the cached adapter index.
                if (Log.IsWarnEnabled)
                {
                    var defaultRouteInterface = RoutingTable.GetBestInterfaceForAddress(destination);
                    if (result && defaultRouteInterface != _networkAdapterContext.Index)
                    {
                        Log.Warn(CultureInfo.InvariantCulture, "Potential route misconfiguration: bypass destination '{0}' should have been added to '{1}' with metric '{2}', however system routing table selected another interface '{3}' instead!", 
                            destination, gateway, defaultRouteInterface, _networkAdapterContext.Index);
                    }
                }

                return result;
            }

            Log.Warn(CultureInfo.InvariantCulture, @"Failed to retrieve information for network interface '{0}'! The bypass route could not be added.", destination);
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool DeleteBypassRoute([NotNull] IPAddress destination)
        {
            Check.NotNull(destination, nameof(destination));

            Log.Trace(CultureInfo.InvariantCulture, "[{0}] Removing bypassed domain {1}...", "QuickBypassCoordinator", destination);
            // Short-circuits: without cached info no delete is attempted and false is returned.
            // The gateway and index come from the current cache, not from the values used when the
            // route was added.
            return _networkAdapterContext.TryGetInfo(destination.AddressFamily, out var info)
                && _routeService.DeleteRoute(IPNetworkPrefix.CreateDirect(destination), info.Gateway, _networkAdapterContext.Index);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose() => _networkAdapterContext.Dispose();

        private sealed class NetworkAdapterContext : IDisposable
        {
            private readonly INetworkAdapterInfoService _networkAdapterInfoService;
            /// <summary>
            /// Maps each supported family to its (metric, gateway) pair. A missing key means the
            /// info is unavailable, not zero.
            /// </summary>
            private readonly Dictionary<AddressFamily, (int Metric, IPAddress Gateway)> _adapterInfoPerFamily;
            /// <summary>
            /// Guards the dictionary between the InfoChanged handler and the TryGetInfo callers.
            /// </summary>
            private readonly object _sync;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public NetworkAdapterContext(INetworkAdapterInfoService networkAdapterInfoService)
            {
                _networkAdapterInfoService = networkAdapterInfoService;
                _adapterInfoPerFamily = new Dictionary<AddressFamily, (int Metric, IPAddress Gateway)>();
                _sync = new object();
                networkAdapterInfoService.InfoChanged += OnPrimaryInfoChanged;
            }

            /// <summary>
            /// Holds its default value until the first InfoChanged refresh sets it.
            /// </summary>
            public NetworkInterfaceIndex Index
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get;
                [MethodImpl(MethodImplOptions.NoInlining)]
                private set;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public bool TryGetInfo(AddressFamily family, out (int Metric, IPAddress Gateway) info)
            {
                lock (_sync)
                {
                    return _adapterInfoPerFamily.TryGetValue(family, out info);
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void Dispose() => _networkAdapterInfoService.InfoChanged -= OnPrimaryInfoChanged;

            [MethodImpl(MethodImplOptions.NoInlining)]
            private void OnPrimaryInfoChanged(object sender, EventArgs e) => OnPrimaryInfoChanged();

            [MethodImpl(MethodImplOptions.NoInlining)]
            private void OnPrimaryInfoChanged()
            {
                lock (_sync)
                {
                    // For each family, reads the primary adapter's metric and the system default
                    // gateway. If collection fails, the entry is removed so a stale gateway is not
                    // used for new routes.
                    foreach (var family in GetSupportedAdapterFamilies())
                    {
                        try
                        {
                            var metric = RoutingTable.GetInterfaceInfo(_networkAdapterInfoService.PrimaryAdapterInterfaceIndex, family).Metric;
                            var gateway = RoutingTable.GetDefaultGatewayAddress(family);
                            _adapterInfoPerFamily[family] = (metric, gateway);
                        }
                        catch (NetworkInformationException e)
                        {
                            Log.Warn("{0} adapter info could not be collected: {1}", family, e.Message);
                            _adapterInfoPerFamily.Remove(family);
                        }
                    }
                }

                // Assigned after the lock is released, so a caller may briefly pair freshly cached
                // info with the previous index.
                Index = _networkAdapterInfoService.PrimaryAdapterInterfaceIndex;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static IEnumerable<AddressFamily> GetSupportedAdapterFamilies()
            {
                // IPv4 is always yielded. IPv6 is yielded only when the OS supports it, so
                // otherwise IPv6 destinations never find cached info.
                yield return AddressFamily.InterNetwork;

                if (Socket.OSSupportsIPv6)
                {
                    yield return AddressFamily.InterNetworkV6;
                }
            }
        }
    }
}
