/*
 * Exposes auto-connect settings that can be read and written: a master switch plus three toggles,
 * one for each kind of network.
 */
namespace Foundation.Vpn.Auto.Connect
{
    public interface IAutoConnectPropertiesProvider
    {
        bool IsEnabled { get; set; }
        bool TurnOnForSafeHotspots { get; set; }
        bool TurnOnForUnsafeHotspots { get; set; }
        bool TurnOnForOtherNetworks { get; set; }
    }
}
