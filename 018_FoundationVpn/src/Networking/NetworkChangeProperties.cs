namespace Foundation.Vpn.Networking
{
    /// <summary>
    /// Network change properties that dictate the persistent behavior we take when handling network connectivity changes
    /// </summary>
    public sealed class NetworkChangeProperties
    {
        /// <summary>
        /// Gets or sets a value indicating whether to turn on vpn for safe hot spots
        /// </summary>
        public bool TurnOnForSafeHotspots { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to turn on vpn for unsafe hot spots
        /// </summary>
        public bool TurnOnForUnsafeHotspots { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to turn on vpn for other networks
        /// </summary>
        public bool TurnOnForOtherNetworks { get; set; }
    }
}
