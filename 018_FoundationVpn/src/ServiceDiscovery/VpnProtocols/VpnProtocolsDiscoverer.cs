namespace Foundation.Vpn.ServiceDiscovery.VpnProtocols;

using Foundation.Common.Events;
using Foundation.Vpn.ServiceDiscovery;

/// <summary>
/// Binds the VPN protocols section key to VpnProtocolsConfiguration and its three-entry default;
/// discovery itself is inherited from ServiceConfigurationDiscoverer.
/// </summary>
internal sealed class VpnProtocolsDiscoverer : ServiceConfigurationDiscoverer<VpnProtocolsConfiguration>
{
    public VpnProtocolsDiscoverer(IServiceDiscoverySource serviceDiscoverySource, IEventBus eventBus)
        : base(serviceDiscoverySource, eventBus)
    {
    }

    public override VpnProtocolsConfiguration DefaultConfiguration => VpnProtocolsConfiguration.Default;
    protected override string SectionKey => SectionKeys.VpnProtocols;
}
