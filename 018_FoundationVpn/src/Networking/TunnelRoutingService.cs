/*
 * Adjusts IPv4 routes each time a VPN session starts or restarts, but only when the
 * multiple-sessions feature is on. Both events go to one handler. It skips partner-backend
 * sessions when a partner feature is enabled. Otherwise it adds or removes the two half-space
 * routes on the tunnel adapter depending on route domains, deletes the tunnel's default route, and
 * clears ignore-default-routes on the primary adapter for IPv4 and IPv6. Feature flags are read
 * once in Initialize, so later flag changes have no effect on this instance.
 */
using System.Net;
using System.Net.Sockets;
using Foundation.Annotations;
using Foundation.Composition;
using Foundation.Common.Networking;
using Foundation.Common.Features;
using NLog;

namespace Foundation.Vpn.Networking
{
    internal sealed class TunnelRoutingService : IContainerScopeService
    {
        // 1st route for 1/2 IPv4 address space.
        public static readonly IPNetworkPrefix FirstHalfAddresses =
            IPNetworkPrefix.Create(new IPAddress(0), 1);

        // 2nd route for 2/2 IPv4 address space.
        public static readonly IPNetworkPrefix SecondHalfAddresses =
            IPNetworkPrefix.Create(new IPAddress(128), 1);

        // 3rd route for the default route.
        public static readonly IPNetworkPrefix DefaultRouteAddress =
            IPNetworkPrefix.Create(new IPAddress(0), new IPAddress(0));

        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        private readonly IVpnSessionEvents _vpnSessionEvents;
        private readonly IFeatureManager _featureManager;
        private bool _anyPartnerVpnFeaturesEnabled;

        public TunnelRoutingService(IVpnSessionEvents vpnSessionEvents, IFeatureManager featureManager)
        {
            Check.NotNull(vpnSessionEvents, nameof(vpnSessionEvents));
            Check.NotNull(featureManager, nameof(featureManager));

            _vpnSessionEvents = vpnSessionEvents;
            _featureManager = featureManager;
        }

        public void Initialize()
        {
            // The partner flag is captured before the handlers are attached, so OnSessionStarted
            // never sees it unset.
            _anyPartnerVpnFeaturesEnabled = _featureManager.IsFeatureEnabled((FeatureKey)Sdk.ConstantFeatureKeys.PartnerVpnAny);
            if (_featureManager.IsFeatureEnabled((FeatureKey)Sdk.ConstantFeatureKeys.VpnMultipleSessions))
            {
                _vpnSessionEvents.SessionStarted += OnSessionStarted;
                _vpnSessionEvents.SessionRestarted += OnSessionStarted;
            }
        }

        public void Dispose()
        {
            // Both handlers are removed without checking the feature flag, so this runs the same
            // way whether or not Initialize subscribed them.
            _vpnSessionEvents.SessionStarted -= OnSessionStarted;
            _vpnSessionEvents.SessionRestarted -= OnSessionStarted;
        }

        private static void AddTunnelRoutes(NetworkInterfaceIndex tunnelInterfaceIndex)
        {
            Logger.Trace("Down routes missing. Adding them.");
            try
            {
                var metric = IPInterface
                    .GetInterfaceInfo(tunnelInterfaceIndex, AddressFamily.InterNetwork)
                    .Metric;
                RoutingTable.AddRoute(FirstHalfAddresses, IPAddress.Any, tunnelInterfaceIndex, metric);
                RoutingTable.AddRoute(SecondHalfAddresses, IPAddress.Any, tunnelInterfaceIndex, metric);

                Logger.Trace("Added down routes.");
            }
            catch (System.Net.NetworkInformation.NetworkInformationException e)
            {
                Logger.Warn("Could not add IPv4 tunnel routes: " + e.Message);
            }
        }

        private static void RemoveVirtualDefaultRoute(NetworkInterfaceIndex tunnelInterfaceIndex)
        {
            Logger.Trace("Removing legacy default virtual route.");
            try
            {
                RoutingTable.DeleteRoute(FirstHalfAddresses, IPAddress.Any, tunnelInterfaceIndex);
                RoutingTable.DeleteRoute(SecondHalfAddresses, IPAddress.Any, tunnelInterfaceIndex);

                Logger.Trace("Removed legacy default virtual route.");
            }
            catch (System.Net.NetworkInformation.NetworkInformationException e)
            {
                Logger.Warn("Could not remove IPv4 tunnel routes: " + e.Message);
            }
        }

        private static void RemoveInternetDefaultRoute(NetworkInterfaceIndex tunnelInterfaceIndex)
        {
            Logger.Trace("Displace default route to the tunnel.");
            try
            {
                RoutingTable.DeleteRoute(DefaultRouteAddress, IPAddress.Any, tunnelInterfaceIndex);

                Logger.Trace("Removed default route to the tunnel.");
            }
            catch (System.Net.NetworkInformation.NetworkInformationException e)
            {
                Logger.Warn("Could not remove default route for the tunnel: " + e.Message);
            }
        }

        private void OnSessionStarted(object? sender, Foundation.Common.ValueEventArgs<IVpnConnectionInfo> e)
        {
            // The partner VPN should handle the default routing themselves
            if (_anyPartnerVpnFeaturesEnabled
                && e.Value.BackendMode == VpnBackendMode.Partner)
            {
                return;
            }

            // With route domains the half-space routes are removed from the tunnel; without them
            // they are added.
            if (e.Value.EnableRouteDomains)
            {
                RemoveVirtualDefaultRoute(e.Value.VirtualNetworkAdapterId);
            }
            else
            {
                AddTunnelRoutes(e.Value.VirtualNetworkAdapterId);
            }

            // Runs in both branches. Each helper catches its own NetworkInformationException, so
            // one failed step does not stop the later ones. Any other exception type leaves this
            // handler.
            RemoveInternetDefaultRoute(e.Value.VirtualNetworkAdapterId);

            // Targets the primary adapter rather than the tunnel, and is repeated for IPv6 even
            // though the routes above are IPv4 only.
            EnsureIgnoringDefaultRoutesDisabled(e.Value.PrimaryNetworkAdapterId, AddressFamily.InterNetwork);
            EnsureIgnoringDefaultRoutesDisabled(e.Value.PrimaryNetworkAdapterId, AddressFamily.InterNetworkV6);
        }

        private void EnsureIgnoringDefaultRoutesDisabled(
            NetworkInterfaceIndex bypassInterfaceIndex,
            AddressFamily addressFamily)
        {
            Logger.Trace("Ensure ignore-default-traffic disabled.");
            try
            {
                var info = IPInterface.GetInterfaceInfo(bypassInterfaceIndex, addressFamily);
                // The setting is changed only while it is on, so later session events make no
                // change once it is off. For the same reason, the Info line always logs true as
                // the current value.
                if (info.IgnoreDefaultRoutes)
                {
                    Logger.Info("Ensure {Setting} is {Disable:g} for {AddressFamily:g}", "ignore-default-traffic", info.IgnoreDefaultRoutes, addressFamily);
                    IPInterface.DisableIgnoringDefaultRoutes(bypassInterfaceIndex, addressFamily);
                    Logger.Trace("Disabled ignore-default-traffic for " + addressFamily);
                }
            }
            catch (System.Net.NetworkInformation.NetworkInformationException e)
            {
                // Failure is logged per address family, so an IPv4 error still lets the IPv6 call
                // run.
                Logger.Error("Could not get or change {AddressFamily} interface info: {Message}", addressFamily, e.Message);
            }
        }
    }
}
