namespace Foundation.Vpn.ServiceDiscovery.IfConfig
{
    /// <summary>
    /// Configuration method for TUN/TAP network device.
    /// </summary>
    public enum TunTapSetupMethod
    {
        /// <summary>
        /// Undefined configuration method.
        /// </summary>
        Unknown,
        /// <summary>
        /// DHCP configuration method.
        /// </summary>
        DHCP,
        /// <summary>
        /// Static IP configuration method.
        /// </summary>
        Static,
    }
}
