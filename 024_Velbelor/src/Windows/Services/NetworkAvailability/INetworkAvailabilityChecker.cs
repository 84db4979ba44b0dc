/*
 * Reports whether a network is available right now, and lets callers await a primary network
 * interface within a timeout. The wait can also be cancelled, and its task yields a bool.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Velbelor.Windows.Services.NetworkAvailability
{
    public interface INetworkAvailabilityChecker
    {
        bool IsNetworkAvailable { get; }
        Task<bool> WaitForPrimaryNetworkInterface(TimeSpan timeout, CancellationToken cancellationToken = default(CancellationToken));
    }
}
