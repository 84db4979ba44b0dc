/*
 * Mutable holder for the three Velbelor VPN settings; a null property counts as unset, and
 * VelbelorVpnOptions then applies its default.
 */
using System.Collections.Immutable;
using Foundation.Common.Data;

namespace Velbelor.Windows.Sdk.VpnConfiguration
{
	internal class VelbelorVpnOptionsImpl: IVelbelorVpnOptions
	{
		public Valuable<bool> PreventIPLeaks { get; set; }
		public Valuable<bool> ExcludeDomains { get; set; }

		public Valuable<ExcludedDomain[]> ExcludedDomainsList { get; set; }
	}
}
