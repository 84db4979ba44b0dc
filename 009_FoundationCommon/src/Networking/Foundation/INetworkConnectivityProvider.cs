using System;
using System.Threading.Tasks;

namespace Foundation.Networking
{
	/// <summary>
	/// Whether the machine is on a network and whether that network reaches the internet.
	/// </summary>
	public interface INetworkConnectivityProvider
	{
		bool IsConnected { get; }

		bool IsConnectedToInternet { get; }

		/// <summary>
		/// Completes with true once the internet is reachable, or with false when the timeout passes first.
		/// </summary>
		Task<bool> WaitForInternetConnection(TimeSpan timeout);
	}
}
