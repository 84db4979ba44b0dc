using Foundation.Composition;
using Foundation.Vpn.Diagnostics;
using System.Collections.Generic;

namespace Foundation.Vpn
{
	/// <summary>
	/// Composition component for Vpn platform.
	/// </summary>
	public sealed class VpnCommonComponent : ConfigurableComponent
	{
		/// <summary>
		/// Gets internal components registration to composition container.
		/// </summary>
		/// <returns>Enumerable of composition components.</returns>
		protected override IEnumerable<ICompositionComponent> EnumerateInternalComponents()
		{
			// All three services are singletons, so every consumer in the container shares one
			// instance of each.
			yield return CompositionComponent.Create(registrar =>
			{
				registrar.RegisterSingleton<IConnectedVpnDetectionService, ConnectedVpnDetectionService>();
				registrar.RegisterSingleton<IVpnDetectionService, VpnDetectionService>();
				// ConnectionTrafficChecker is out of the build (needs IP-information and internet-availability services that stand nowhere).
			});
		}
	}
}
