/*
 * Holds four settable on/off auto-connect flags behind an interface; each starts false until a
 * caller turns it on.
 */
namespace Foundation.Vpn.AutoConnect
{
    internal sealed class AutoConnectPropertiesProvider : IAutoConnectPropertiesProvider
    {
        public bool IsEnabled { get; set; } = false;
        public bool TurnOnForSafeHotspots { get; set; } = false;
        public bool TurnOnForUnsafeHotspots { get; set; } = false;
        public bool TurnOnForOtherNetworks { get; set; } = false;
    }
}
