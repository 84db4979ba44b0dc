using Foundation.Common.Data;

namespace Velbelor.Windows.Sdk.VpnConfiguration
{
    /// <summary>
    /// Provides the options from <see cref="IVelbelorApplicationConfig" />
    /// required for VPN connection.
    /// </summary>
    public interface IVelbelorVpnOptions
    {
        /// <summary>
        /// Gets or sets the value which defines whether the DNS leaks should be prevented.
        /// HINT: Works for OpenVPN only.
        /// </summary>
        Valuable<bool> PreventIPLeaks { get; set; }

        /// <summary>
        /// Gets or sets the value which defines whether the domains from the exclusion
        /// list should be excluded from VPN tunnel.
        /// </summary>
        Valuable<bool> ExcludeDomains { get; set; }

        /// <summary>
        /// Gets or sets the domains which should be excluded from VPN tunnel.
        /// </summary>
        Valuable<ExcludedDomain[]> ExcludedDomainsList { get; set; }
    }
}
