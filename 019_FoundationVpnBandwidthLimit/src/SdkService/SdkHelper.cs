/*
 * Converts SDK remaining-traffic responses into BandwidthStatus values and merges two statuses
 * into one. It also holds the time helpers the conversion relies on.
 */
using Foundation.Annotations;
using Foundation.Common.Rpc.Subscription;
using System;

namespace Foundation.Vpn.BandwidthLimit.SdkService
{
    public static class SdkHelper
    {
        /// <summary>
        /// The input is read as milliseconds since the Unix epoch; 60000 gives one minute past the
        /// epoch. The result holds UTC clock time with an Unspecified Kind.
        /// </summary>
        public static DateTime UnixTimeToDateTime(long unixTime)
        {
            return DateTimeOffset.
                FromUnixTimeMilliseconds(unixTime).
                DateTime;
        }

        /// <summary>
        /// Uses the local clock, so at 22:30 local time it returns 1 h 30 min.
        /// </summary>
        public static TimeSpan CalculateTimeToMidnight()
        {
            DateTime now = DateTime.Now;
            DateTime tomorrow = now.Date.AddDays(1);
            return tomorrow - now;
        }

        public static BandwidthStatus ToBandwidthStatus(this UnifiedSDK.Core.RPC.Vpn.GetRemainingTrafficResponse trafficResponse)
        {
            if (trafficResponse == null) { throw new ArgumentNullException(nameof(trafficResponse)); }
            // An unlimited response short-circuits to the default status and ignores every other
            // field.
            if (trafficResponse.IsUnlimited)
            {
                return BandwidthStatus.Default;
            }

            // PeriodDuration is the time elapsed since TrafficStart, measured in UTC on both
            // sides. Consumed is capped at the limit, so 1200 used against 1000 yields 1000.
            // IsLimitReached comes from TrafficRemaining, not Consumed. The reset time is the time
            // to local midnight and does not depend on TrafficStart.
            return new BandwidthStatus
            {
                PeriodDuration = DateTime.UtcNow - UnixTimeToDateTime(trafficResponse.TrafficStart),
                Limit = trafficResponse.TrafficLimit,
                IsLimitReached = trafficResponse.TrafficRemaining <= 0,
                Consumed = Math.Min(trafficResponse.TrafficLimit, trafficResponse.TrafficUsed),
                ResetTimeRemaining = CalculateTimeToMidnight()
            };
        }

        public static BandwidthStatus Combine(this BandwidthStatus bandwidthStatus1, BandwidthStatus bandwidthStatus2)
        {
            Check.NotNull(bandwidthStatus1, nameof(bandwidthStatus1));
            Check.NotNull(bandwidthStatus2, nameof(bandwidthStatus2));

            // If the second status consumed nothing, the first is returned unchanged, even when
            // its limit or flags differ from the second.
            if (bandwidthStatus2.Consumed == 0)
            {
                return bandwidthStatus1;
            }

            // Takes the longer period and the larger limit, ORs the limit flags, sums consumption,
            // and keeps the sooner reset. For example, 300 + 200 consumed gives 500, and resets of
            // 2 h and 5 h give 2 h.
            return new BandwidthStatus
            {
                PeriodDuration = bandwidthStatus1.PeriodDuration > bandwidthStatus2.PeriodDuration ? bandwidthStatus1.PeriodDuration : bandwidthStatus2.PeriodDuration,
                Limit = bandwidthStatus1.Limit > bandwidthStatus2.Limit ? bandwidthStatus1.Limit : bandwidthStatus2.Limit,
                IsLimitReached = bandwidthStatus1.IsLimitReached || bandwidthStatus2.IsLimitReached,
                Consumed = bandwidthStatus1.Consumed + bandwidthStatus2.Consumed,
                ResetTimeRemaining = bandwidthStatus1.ResetTimeRemaining < bandwidthStatus2.ResetTimeRemaining ? bandwidthStatus1.ResetTimeRemaining : bandwidthStatus2.ResetTimeRemaining
            };
        }
    }
}
