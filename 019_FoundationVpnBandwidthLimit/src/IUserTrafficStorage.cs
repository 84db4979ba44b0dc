/*
 * Contract for loading and saving the whole traffic statistics record.
 */
namespace Foundation.Vpn.BandwidthLimit
{
    internal interface IUserTrafficStorage
    {
        TrafficStatisticsData GetStatistics();

        void SaveStatistics(TrafficStatisticsData statistics);
    }
}
