/*
 * Mutable holder for the three option providers read by VelbelorVpnConfigurator; any provider left
 * null makes the configurator use that option's default.
 */
using Foundation.Common.Data;

namespace Velbelor.Windows.Sdk.VpnConfiguration
{
    internal class VelbelorVpnOptions : IVelbelorVpnOptions
    {
        public Valuable<bool> PreventIPLeaks { get; set; }
        public Valuable<bool> ExcludeDomains { get; set; }
        public Valuable<ExcludedDomain[]> ExcludedDomainsList { get; set; }
    }
}
