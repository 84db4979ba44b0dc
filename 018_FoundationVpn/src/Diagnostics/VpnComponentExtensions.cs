/*
 * Extension methods that add composition components to the VPN components, each registering one
 * diagnostic service as a singleton and returning the same component so calls can be chained.
 */
using Foundation.Annotations;
using Foundation.Composition;

namespace Foundation.Vpn.Diagnostics
{
    public static class VpnComponentExtensions
    {
        public static VpnCommonComponent WithRoutingTableVpnDetection(this VpnCommonComponent component)
        {
            component.NotNull();

            // Registers the routing-table detector as the single IConnectedVpnDetectionService for
            // the whole container.
            component.AddComponent(CompositionComponent.Create(registrar => registrar.RegisterSingleton<IConnectedVpnDetectionService, RoutingTableVpnDetectionService>()));

            return component;
        }

        public static VpnComponent WithRoutingTableVpnDetection(this VpnComponent component)
        {
            component.NotNull();

            component.AddComponent(CompositionComponent.Create(registrar => registrar.RegisterSingleton<IConnectedVpnDetectionService, RoutingTableVpnDetectionService>()));

            return component;
        }

        /// <summary>
        /// Health monitoring can only be added to a VpnComponent; there is no VpnCommonComponent
        /// overload.
        /// </summary>
        public static VpnComponent WithConnectionHealthMonitoring(this VpnComponent component)
        {
            component.NotNull();

            component.AddComponent(CompositionComponent.Create(registrar => registrar.RegisterSingleton<IConnectionHealthStatus, ConnectionHealthStatus>()));

            return component;
        }
    }
}
