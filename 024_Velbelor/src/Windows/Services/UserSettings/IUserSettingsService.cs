using Velbelor.Windows.Sdk;
using Foundation.Common.Data;

namespace Velbelor.Windows.Services.UserSettings
{
    /// <summary>
    /// User-facing VPN preferences, each stored as a Valuable so values can be read and updated.
    /// </summary>
    public interface IUserSettingsService
    {
        // Defines whether we should reconnect vpn in case of connection lost
        Valuable<bool> ReconnectAutomatically { get; }

        // Defines whether we should prevent IP leaks
        Valuable<bool> PreventIPLeaks { get; }

        // Defines Kill Switch state
        Valuable<bool> KillSwitch { get; }

        // Define turning on VPN for unsecured hotspots
        Valuable<bool> TurnOnForUnsafeHotspots { get; }

        // Define turning on VPN for secured hotspots
        Valuable<bool> TurnOnForSafeHotspots { get; }

        // Define turning on VPN for other networks
        Valuable<bool> TurnOnForOtherNetworks { get; }

        // Defineswether we need to exclude some domains or not
        Valuable<bool> ExcludeDomains { get; }

        // List of excluded domains
        Valuable<Sdk.VpnConfiguration.ExcludedDomain[]> ExcludedDomainsList { get; }
    }
}
