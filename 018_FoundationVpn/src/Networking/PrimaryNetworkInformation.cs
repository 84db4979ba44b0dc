using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Foundation.Annotations;
using Foundation.Common.Networking;
using Foundation.Networking;

namespace Foundation.Vpn.Networking
{
	/// <summary>
	/// The network the machine reaches the internet through.
	/// </summary>
	public interface IPrimaryNetworkInformation
	{
		/// <summary>
		/// Name of the primary interface; empty while there is none.
		/// </summary>
		string Name { get; }
	}

	internal sealed class PrimaryNetworkInformation : IPrimaryNetworkInformation
	{
		private readonly INetworkInterfaceCatalog mCatalog;

		public PrimaryNetworkInformation(INetworkInterfaceCatalog catalog)
		{
			mCatalog = Check.NotNull(catalog, nameof(catalog));
		}

		public string Name => mCatalog.TryGetCurrentPrimaryNetworkInterface(out NetworkInterface nic) ? nic.Name : string.Empty;
	}

	public static class PrimaryNetworkInterfaceExtensions
	{
		/// <summary>
		/// The primary interface is the first one up, neither loopback nor tunnel, that has an IPv4
		/// default gateway.
		/// </summary>
		public static bool TryGetCurrentPrimaryNetworkInterface(this INetworkInterfaceCatalog catalog, out NetworkInterface networkInterface)
		{
			Check.NotNull(catalog, nameof(catalog));

			networkInterface = catalog.GetAllNetworkInterfaces().FirstOrDefault(n =>
				n.IsUp() && !n.IsLoopback() && !n.IsTunnel()
				&& n.GetIPProperties().GatewayAddresses.Any(g => g.Address.AddressFamily == AddressFamily.InterNetwork));
			return networkInterface != null;
		}
	}
}
