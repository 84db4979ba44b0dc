namespace Foundation.Vpn.ServiceDiscovery.Reachability;

using Foundation.Common.Events;
using Foundation.Vpn.ServiceDiscovery;

/// <summary>
/// Binds the reachability section key to ReachabilityDomains and supplies its built-in lists as the
/// default; everything else is inherited from ServiceConfigurationDiscoverer.
/// </summary>
internal sealed class ReachabilityDomainsDiscoverer : ServiceConfigurationDiscoverer<ReachabilityDomains>
{
    public ReachabilityDomainsDiscoverer(IServiceDiscoverySource serviceDiscoverySource, IEventBus eventBus)
        : base(serviceDiscoverySource, eventBus)
    {
    }

    public override ReachabilityDomains DefaultConfiguration => ReachabilityDomains.Default;
    protected override string SectionKey => SectionKeys.Reachability;
}
