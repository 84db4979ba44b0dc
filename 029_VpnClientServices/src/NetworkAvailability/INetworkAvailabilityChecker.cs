using System;
using System.Threading;
using System.Threading.Tasks;

namespace Velbelor.Windows.Services.NetworkAvailability
{
	/// <summary>
	/// Provides methods to check network availability.
	/// </summary>
	public interface INetworkAvailabilityChecker
	{
		bool IsNetworkAvailable { get; }

		/// <summary>
		/// Returns false if no primary interface appears within the timeout.
		/// </summary>
		Task<bool> WaitForPrimaryNetworkInterface(TimeSpan timeout, CancellationToken cancellationToken = default(CancellationToken));
	}
}
