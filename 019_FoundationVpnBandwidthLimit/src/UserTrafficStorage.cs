/*
 * Persists the traffic statistics record in an injected data container under one fixed key. A read
 * supplies a fresh record as the fallback value, and a write stores the whole record under the
 * same key.
 */
namespace Foundation.Vpn.BandwidthLimit
{
    using Foundation.Annotations;
    using Foundation.Common.Data;
    using Foundation.Common.Data.Persistence;

    internal sealed class UserTrafficStorage : IUserTrafficStorage
    {
        private readonly IDataContainer _dataContainer;

        public UserTrafficStorage(IDataContainer dataContainer)
        {
            // Rejects a null container at construction, so the read and write calls can use it
            // without checking.
            Check.NotNull
            (
                dataContainer, 
                "dataContainer"
            );

            _dataContainer = dataContainer;
        }

        public TrafficStatisticsData GetStatistics()
        {
            // Create() runs on every call, even when a stored record exists.
            return _dataContainer.ReadSecure
            (
                "user_traffic",
                TrafficStatisticsData.Create()
            );
        }

        public void SaveStatistics(TrafficStatisticsData statistics)
        {
            // The result of the attempt is discarded, so the caller is never told whether the
            // write succeeded.
            _dataContainer.TryWriteSecure
            (
                "user_traffic",
                statistics
            );
        }
    }
}
