/*
 * Internal contract with a single call that tracks network metrics.
 */
namespace Foundation.Vpn.Reporting
{
    internal interface INetworkMetricsTracker
    {
        void TrackMetrics();
    }
}
