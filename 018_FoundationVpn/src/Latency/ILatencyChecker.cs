/*
 * Holds a latency value, refreshes it through UpdateLatency, and raises LatencyUpdated with a new
 * TimeSpan.
 */
using System;
using System.Threading.Tasks;

namespace Foundation.Vpn.Latency
{
    using Foundation.Common;

    public interface ILatencyChecker
    {
        event ValueEventHandler<TimeSpan> LatencyUpdated;

        TimeSpan Latency { get; }

        Task UpdateLatency();
    }
}
