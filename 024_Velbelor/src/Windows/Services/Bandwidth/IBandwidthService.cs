/*
 * Exposes the current bandwidth limit state and an event that carries the new state when it
 * changes.
 */
using Foundation.Common;

namespace Velbelor.Windows.Services.Bandwidth
{
    public interface IBandwidthService
    {
        event ValueEventHandler<BandwidthLimitState> BandwidthLimitStateChanged;

        BandwidthLimitState BandwidthLimitState { get; }
    }
}
