using System;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.Common.Networking;
using Foundation.Networking;

namespace Foundation.Vpn.Networking
{
	/// <summary>
	/// The machine is on a network while an interface is up, and reaches the internet while it has a
	/// primary interface (one with a default gateway).
	/// </summary>
	internal sealed class NetworkConnectivityProvider : INetworkConnectivityProvider
	{
		private static readonly TimeSpan PollPeriod = TimeSpan.FromMilliseconds(500);

		private readonly INetworkInterfaceCatalog mCatalog;

		public NetworkConnectivityProvider(INetworkInterfaceCatalog catalog)
		{
			mCatalog = Check.NotNull(catalog, nameof(catalog));
		}

		public bool IsConnected => NetworkInterface.GetIsNetworkAvailable();

		public bool IsConnectedToInternet => mCatalog.TryGetCurrentPrimaryNetworkInterface(out _);

		public async Task<bool> WaitForInternetConnection(TimeSpan timeout)
		{
			var watch = Stopwatch.StartNew();
			while (!IsConnectedToInternet)
			{
				if (watch.Elapsed >= timeout)
					return false;

				await Task.Delay(PollPeriod).ConfigureAwait(false);
			}
			return true;
		}
	}
}
