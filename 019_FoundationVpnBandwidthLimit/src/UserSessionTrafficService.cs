/*
 * Turns cumulative VPN byte counters into per-hour download and upload buckets and a peak speed
 * figure, counting only while traffic is diverted. Counter events from the session statistics fill
 * the current hour's bucket and update the speed. The diversion event starts or stops a one-second
 * timer and wipes the buckets. While the timer runs, each tick publishes a newest-first snapshot
 * of the buckets. Bucket state sits behind one lock because timer ticks run on thread-pool threads
 * while counter events keep writing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using Timer = System.Timers.Timer;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Rpc;
using Foundation.Vpn.Networking;

namespace Foundation.Vpn.BandwidthLimit
{
    public sealed class UserSessionTrafficService : IUserTrafficService, IDisposable
    {
        private static readonly TimeSpan StateActualityTimeout = TimeSpan.FromSeconds(1d);

        private readonly IVpnSessionStatistics m_sessionStatistics;
        private readonly INetworkStateAwareness m_networkStateAwareness;
        private readonly Timer m_emitTimer;
        private readonly object m_sync;
        /// <summary>
        /// One entry per clock hour, oldest first; the last entry is the hour still being filled.
        /// </summary>
        private List<UserTrafficStatistics> m_trafficStatistics;
        private VpnConnectionCounters m_prevCounters;
        /// <summary>
        /// Time of the previous counter event, used as the start of the interval in the speed
        /// calculation.
        /// </summary>
        private DateTime m_startDate;
        private DateTime m_cacheDate;
        /// <summary>
        /// Together with m_cacheDate this identifies the hour of the last bucket; the reset values
        /// force a new bucket on the next counter event.
        /// </summary>
        private int m_cacheHour;
        /// <summary>
        /// Sum of the closed buckets' byte counts, subtracted from the cumulative counters so the
        /// open bucket holds only its own hour's traffic.
        /// </summary>
        private long m_downloadedAcc;
        private long m_uploadedAcc;

        public UserSessionTrafficService(IVpnSessionStatistics sessionStatistics, INetworkStateAwareness networkStateAwareness)
        {
            Check.NotNull(sessionStatistics, nameof(sessionStatistics));
            Check.NotNull(networkStateAwareness, nameof(networkStateAwareness));

            m_sessionStatistics = sessionStatistics;
            m_networkStateAwareness = networkStateAwareness;

            m_sync = new object();
            m_trafficStatistics = new List<UserTrafficStatistics>();

            m_sessionStatistics.CountersChanged += OnSessionCountersChanged;

            m_networkStateAwareness.IsTrafficDivertedChanged += OnTrafficDivertingChanged;

            var actualityTimeout = StateActualityTimeout;

            m_emitTimer = new Timer(actualityTimeout.TotalMilliseconds);
            m_emitTimer.Elapsed += OnTrafficEmitTimerTick;
        }

        public event ValueEventHandler<UserTrafficStatistics[]> TrafficStatisticsChanged;

        public event ValueEventHandler<double> SpeedChanged;

        public void Dispose()
        {
            m_emitTimer.Elapsed -= OnTrafficEmitTimerTick;
            m_emitTimer.Dispose();

            m_sessionStatistics.CountersChanged -= OnSessionCountersChanged;

            m_networkStateAwareness.IsTrafficDivertedChanged -= OnTrafficDivertingChanged;
        }

        public UserTrafficStatistics[] GetGroupedTrafficStatistics()
        {
            var l = new List<UserTrafficStatistics>();

            lock (m_sync)
            {
                l.AddRange(m_trafficStatistics);
            }
            // Reversed outside the lock on the private copy, so callers get the newest hour first
            // without holding up writers.
            l.Reverse();

            return l.ToArray();
        }

        private void OnSessionCountersChanged(object sender, ValueEventArgs<VpnConnectionCounters> e)
        {
            if (!m_networkStateAwareness.IsTrafficDiverted)
            {
                return;
            }

            var counters = e.Value;

            AddTrafficStatistics(counters.ReceivedBytes, counters.TransmittedBytes);
            // The difference from the previous counters is the traffic since the last event, and
            // m_startDate is updated only afterwards so UpdateSpeed measures over that same
            // interval.
            UpdateSpeed(counters - m_prevCounters);

            m_prevCounters = counters;
            m_startDate = DateTime.Now;
        }

        private void OnTrafficDivertingChanged(object sender, ValueEventArgs<bool> e)
        {
            if (e.Value)
            {
                m_emitTimer.Start();
            }
            else
            {
                m_emitTimer.Stop();
            }

            // Both starting and stopping diversion discard the collected buckets, so each diverted
            // period starts from an empty history.
            ResetStatistics();
        }

        private void ResetStatistics()
        {
            lock (m_sync)
            {
                m_trafficStatistics = new List<UserTrafficStatistics>();
                m_cacheDate = DateTime.MinValue;
                m_cacheHour = -1;
                m_downloadedAcc = 0;
                m_uploadedAcc = 0;
            }

            // Speed is static on UserTrafficStatistics, so this resets the peak for every user of
            // that type.
            UserTrafficStatistics.Speed = 0;
        }

        private void OnTrafficEmitTimerTick(object sender, ElapsedEventArgs e)
        {
            // Elapsed can still be raised by a tick already queued when Stop ran, so this check
            // keeps a stopped timer from publishing.
            if (m_emitTimer.Enabled)
            {
                var stat = GetGroupedTrafficStatistics();

                TrafficStatisticsChanged.SafeEmit(this, stat);
            }
        }

        private void AddTrafficStatistics(long downloaded = 0, long uploaded = 0)
        {
            var dtNow = DateTime.Now;
            var now = dtNow.Date;
            var hour = dtNow.Hour;

            lock (m_sync)
            {
                // A later date, or a later hour on the same date, closes the current bucket.
                // Example: cumulative download 500 at 10:59 then 700 at 11:00 adds 500 to
                // m_downloadedAcc, and the new 11:00 bucket gets Rx 200.
                if (now > m_cacheDate || hour > m_cacheHour)
                {
                    if (m_trafficStatistics.Any())
                    {
                        var last = m_trafficStatistics.Last();

                        m_downloadedAcc += last.Rx;
                        m_uploadedAcc += last.Tx;
                    }

                    m_cacheDate = now;
                    m_cacheHour = hour;

                    m_trafficStatistics.Add(new UserTrafficStatistics(0, 0));
                }

                var item = m_trafficStatistics.Last();

                // Counters are cumulative, so each event overwrites the open bucket with the total
                // minus the closed buckets rather than adding to it.
                item.Rx = downloaded - m_downloadedAcc;
                item.Tx = uploaded - m_uploadedAcc;
            }
        }

        private void UpdateSpeed(VpnConnectionCounters counters)
        {
            var (download, upload) = counters;

            var bytes = download + upload;

            var elapsed = DateTime.Now - m_startDate;

            // Avoids dividing by zero or a negative interval when the clock has not advanced or
            // has moved back.
            if (elapsed <= TimeSpan.Zero)
            {
                return;
            }

            // Bytes per second divided by 131072 (1024*1024/8) gives megabits per second, rounded
            // to one decimal; for example 262144 bytes over one second gives 2.0.
            var speed = Math.Round(bytes / elapsed.TotalSeconds / (1024 * 1024 / 8d), 1);

            // Only a higher value is stored and emitted, so Speed holds the peak since the last
            // reset, not the current rate.
            if (speed > UserTrafficStatistics.Speed)
            {
                EmitTrafficSpeed(speed);
            }
        }

        private void EmitTrafficSpeed(double speed)
        {
            UserTrafficStatistics.Speed = speed;
            SpeedChanged.SafeEmit(this, speed);
        }
    }
}
