/*
 * Exposes daily consumed traffic and its limit, each with a change event.
 */
using Foundation.Annotations;
using Foundation.Common;

namespace Velbelor.Windows.Services.Bandwidth
{
	public interface IDailyBandwidthService
	{
		long Consumed { get; }
		long TrafficLimit { get; }
		event ValueEventHandler<long> ConsumedChanged;
		event ValueEventHandler<long> TrafficLimitChanged;
	}
}
