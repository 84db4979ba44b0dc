/*
 * Returns the injected catalog's network interfaces that pass both the IsUp and IsTunnel checks.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using Foundation.Annotations;
using Foundation.Common.Networking;
using Foundation.Networking;

namespace Foundation.Vpn.Diagnostics
{
	internal sealed class ConnectedVpnDetectionService : IConnectedVpnDetectionService
	{
		private readonly INetworkInterfaceCatalog _networkInterfaceCatalog;

		public ConnectedVpnDetectionService(INetworkInterfaceCatalog networkInterfaceCatalog)
		{
			Check.NotNull(networkInterfaceCatalog, nameof(networkInterfaceCatalog));

			_networkInterfaceCatalog = networkInterfaceCatalog;
		}

		/// <summary>
		/// The catalog is read when this method is called, but the Where filter is lazy and runs
		/// each time the result is enumerated.
		/// </summary>
		public IEnumerable<NetworkInterface> EnumerateConnectedVpnProducts() =>
			_networkInterfaceCatalog.GetAllNetworkInterfaces().Where(i => i.IsUp() && i.IsTunnel());
	}
}
