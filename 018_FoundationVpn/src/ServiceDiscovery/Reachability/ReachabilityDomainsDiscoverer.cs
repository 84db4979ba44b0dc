namespace Foundation.Vpn.ServiceDiscovery.Reachability;

using Foundation.ServiceDiscovery;
using Foundation.Vpn.ServiceDiscovery;

/// <summary>
/// Supplies reachability check addresses from remote configuration, falling back to the built-in
/// lists.
/// </summary>
internal sealed class ReachabilityDomainsDiscoverer : ServiceConfigurationDiscoverer<ReachabilityDomains>
{
    public ReachabilityDomainsDiscoverer(IConfigurationDiscoverer configurationDiscoverer)
        : base(configurationDiscoverer)
    {
    }

    /// <summary>
    /// The shared static Default is handed out, so its collections are common to every caller.
    /// </summary>
    public override ReachabilityDomains DefaultConfiguration => ReachabilityDomains.Default;
    protected override SectionKey SectionKey => SectionKeys.Reachability;
}
