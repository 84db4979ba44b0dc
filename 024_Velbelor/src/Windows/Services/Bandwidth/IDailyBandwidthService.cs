/*
 * Exposes daily consumed traffic and the daily traffic limit as long values, each with its own
 * change event that carries the new value.
 */
using Foundation.Common;

namespace Velbelor.Windows.Services.Bandwidth
{
    public interface IDailyBandwidthService
    {
        event ValueEventHandler<long> ConsumedChanged;
        event ValueEventHandler<long> TrafficLimitChanged;

        long Consumed { get; }
        long TrafficLimit { get; }
    }
}
