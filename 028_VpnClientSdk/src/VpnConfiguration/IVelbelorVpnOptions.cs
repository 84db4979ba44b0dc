/*
 * Declares the VPN options for IP leak prevention and domain exclusion, each wrapped in a Valuable
 * of its type.
 */
using System.Diagnostics.CodeAnalysis;
using Foundation.Common.Data;

namespace Velbelor.Windows.Sdk.VpnConfiguration
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public interface IVelbelorVpnOptions
    {
        Valuable<bool> PreventIPLeaks { get; set; }

        Valuable<bool> ExcludeDomains { get; set; }

        Valuable<ExcludedDomain[]> ExcludedDomainsList { get; set; }
    }
}
