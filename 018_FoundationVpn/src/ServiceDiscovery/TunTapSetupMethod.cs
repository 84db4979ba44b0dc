namespace Foundation.Vpn.ServiceDiscovery
{
    /// <summary>Defines Virtual Network Adapter setup method.</summary>
    public enum TunTapSetupMethod
    {
        /// <summary>The DHCP setup method is unknown.</summary>
        Unknown = 0,
        /// <summary>The Virtual Network Adapter configured in dynamic host configuration protocol (DHCP) configuration.</summary>
        DHCP = 1,
        /// <summary>The Virtual Network Adapter is configured as static IP configuration.</summary>
        Static = 2,
    }
}
