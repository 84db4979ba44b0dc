using System;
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

	/// <summary>
	/// Also the primary IPv4 hardware interface of the automatic connect triggers: its index, and
	/// a change of it whenever the system's addresses change.
	/// </summary>
	internal sealed class PrimaryNetworkInformation : IPrimaryNetworkInformation, IPrimaryNetworkInterfaceProvider, IDisposable
	{
		private readonly INetworkInterfaceCatalog mCatalog;
		private NetworkInterfaceIndex mPrimary;

		public PrimaryNetworkInformation(INetworkInterfaceCatalog catalog)
		{
			mCatalog = Check.NotNull(catalog, nameof(catalog));
			mPrimary = PrimaryIPv4HardwareNetworkInterface;
			NetworkChange.NetworkAddressChanged += OnNetworkAddressChanged;
		}

		public event EventHandler<PrimaryNetworkInterfaceChangedEventArgs> PrimaryIPv4HardwareNetworkInterfaceChanged;

		public string Name => mCatalog.TryGetCurrentPrimaryNetworkInterface(out NetworkInterface nic) ? nic.Name : string.Empty;

		public NetworkInterfaceIndex PrimaryIPv4HardwareNetworkInterface => mCatalog.TryGetCurrentPrimaryNetworkInterface(out NetworkInterface nic)
			? (NetworkInterfaceIndex)nic.GetIPProperties().GetIPv4Properties().Index
			: NetworkInterfaceIndex.Unknown;

		public void Dispose() => NetworkChange.NetworkAddressChanged -= OnNetworkAddressChanged;

		private void OnNetworkAddressChanged(object sender, EventArgs e)
		{
			var old = mPrimary;
			mPrimary = PrimaryIPv4HardwareNetworkInterface;
			if (mPrimary != old)
				PrimaryIPv4HardwareNetworkInterfaceChanged?.Invoke(this, new PrimaryNetworkInterfaceChangedEventArgs(old, mPrimary));
		}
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
