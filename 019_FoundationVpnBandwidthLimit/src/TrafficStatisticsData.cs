/*
 * Keeps hourly traffic series for all users, free users and premium users, plus each tier's last
 * active session time, for the data contract serializer. Create builds a fresh set, and Load makes
 * an independent copy, rebuilding any series that is absent or not 24 entries long.
 */
using System;
using System.Runtime.Serialization;

namespace Foundation.Vpn.BandwidthLimit
{
    [DataContract]
    public class TrafficStatisticsData
    {
        /// <summary>
        /// Not serialized, so only the free and premium series survive a round trip, and Load
        /// rebuilds this combined series.
        /// </summary>
        [IgnoreDataMember]
        public UserTrafficStatistics[] UserTrafficStatistics { get; set; }

        [DataMember]
        public UserTrafficStatistics[] FreeUserTrafficStatistics { get; set; }

        [DataMember]
        public UserTrafficStatistics[] PremiumUserTrafficStatistics { get; set; }

        [DataMember]
        public DateTime FreeUserLastActiveSessionDateTime { get; set; }

        [DataMember]
        public DateTime PremiumUserLastActiveSessionDateTime { get; set; }

        public static TrafficStatisticsData Create()
        {
            // Both last-active stamps use local time (DateTime.Now), not UTC, and each series gets
            // its own array.
            return new TrafficStatisticsData
            {
                UserTrafficStatistics = global::Foundation.Vpn.BandwidthLimit.UserTrafficStatistics.CreateHourlyStatistics(),
                FreeUserTrafficStatistics = global::Foundation.Vpn.BandwidthLimit.UserTrafficStatistics.CreateHourlyStatistics(),
                PremiumUserTrafficStatistics = global::Foundation.Vpn.BandwidthLimit.UserTrafficStatistics.CreateHourlyStatistics(),
                FreeUserLastActiveSessionDateTime = DateTime.Now,
                PremiumUserLastActiveSessionDateTime = DateTime.Now
            };
        }

        /// <summary>
        /// A separate copy of <paramref name="source" />: its series and their hours are copied, and
        /// a series that is missing or not 24 hours long starts empty.
        /// </summary>
        public static TrafficStatisticsData Load(TrafficStatisticsData source)
        {
            return new TrafficStatisticsData
            {
                UserTrafficStatistics = Copy(source.UserTrafficStatistics),
                FreeUserTrafficStatistics = Copy(source.FreeUserTrafficStatistics),
                PremiumUserTrafficStatistics = Copy(source.PremiumUserTrafficStatistics),
                FreeUserLastActiveSessionDateTime = source.FreeUserLastActiveSessionDateTime,
                PremiumUserLastActiveSessionDateTime = source.PremiumUserLastActiveSessionDateTime
            };
        }

        private static UserTrafficStatistics[] Copy(UserTrafficStatistics[] hours)
        {
            // A default-constructed instance fails this check because its arrays have length 0, so
            // Load gives it fresh hourly series.
            if (hours == null || hours.Length != 24)
                return global::Foundation.Vpn.BandwidthLimit.UserTrafficStatistics.CreateHourlyStatistics();

            // Each hour becomes a new object built from its Rx and Tx, so changing the copy leaves
            // the source's elements alone.
            return Array.ConvertAll(hours, hour => new UserTrafficStatistics(hour.Rx, hour.Tx));
        }

        /// <summary>
        /// Empty arrays rather than null keep the properties non-null until Create or Load fills
        /// them.
        /// </summary>
        public TrafficStatisticsData()
        {
            this.UserTrafficStatistics = new UserTrafficStatistics[0];
            this.FreeUserTrafficStatistics = new UserTrafficStatistics[0];
            this.PremiumUserTrafficStatistics = new UserTrafficStatistics[0];
        }
    }
}
