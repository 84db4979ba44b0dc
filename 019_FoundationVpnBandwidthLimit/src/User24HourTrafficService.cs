/*
 * Keeps a rolling 24-hour record of VPN traffic in hourly slots indexed by hour of day, plus a
 * peak-speed figure, and persists the record separately for premium and free users. Counter
 * events, accepted only while traffic is diverted, add byte deltas to the current hour's slot and
 * may raise the peak speed. A one-second timer runs only while traffic is diverted and, on each
 * tick, emits newest-first two-hour totals and saves the record. A premium-status change reloads
 * the record for the new tier. The hourly array, its timestamp and the save all go through one
 * lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Common.Rpc;
using Foundation.Vpn.Networking;
using Timer = System.Timers.Timer;

namespace Foundation.Vpn.BandwidthLimit
{
    public sealed partial class User24HourTrafficService :
        IUserTrafficService,
        IDisposable
    {
        /// <summary>
        /// Tick period of the calculation timer, assigned in the static constructor (one second).
        /// </summary>
        private static readonly TimeSpan CalculationInterval;

        /// <summary>
        /// Persistent store holding the saved record for both tiers; the constructor requires it to
        /// exist.
        /// </summary>
        private readonly IValuable<TrafficStatisticsData> _trafficStatisticsDataValuable;
        private readonly IVpnSessionStatistics _vpnSessionStatistics;
        private readonly IValueProvider<Bool> _userTypePremiumProvider;
        private readonly INetworkStateAwareness _networkStateAwareness;
        private readonly Timer _calculationTimer;
        private readonly object _lockObject;
        private readonly IDisposable _eventSubscription;
        /// <summary>
        /// Working record; its UserTrafficStatistics array is the tier currently in use, swapped in
        /// by LoadTrafficStatistics.
        /// </summary>
        private TrafficStatisticsData _trafficStatisticsData;
        /// <summary>
        /// Time of the last hourly update, used to find which hourly slots went stale since then.
        /// </summary>
        private DateTime _lastTimestamp;

        /// <summary>
        /// Counters and time from the previous counter event; the next event subtracts them to get
        /// bytes per interval.
        /// </summary>
        private VpnConnectionCounters _oldVpnConnectionCounters;
        private DateTime _oldDatetime;
        /// <summary>
        /// Cumulative byte totals seen at the last update. They are reset to zero when diversion
        /// toggles, so the first counters after that are counted whole.
        /// </summary>
        private long _previousRxBytes;
        private long _previousTxBytes;

        public User24HourTrafficService(
            [NotNull] IValueProviderCatalog valueProviderCatalog,
            [NotNull] IVpnSessionStatistics sessionStatistics,
            [NotNull] INetworkStateAwareness networkStateAwareness
        )
        {
            Check.NotNull(valueProviderCatalog, nameof(valueProviderCatalog));
            Check.NotNull(sessionStatistics, nameof(sessionStatistics));
            Check.NotNull(networkStateAwareness, nameof(networkStateAwareness));

            // Construction fails with InvalidOperationException when the catalog has no writable
            // store for this identifier.
            if (valueProviderCatalog.Get<TrafficStatisticsData>(_uniqueIdentifier).TryGetValuable(out var valuable))
            {
                _trafficStatisticsDataValuable = valuable;
            }
            else
            {
                throw new InvalidOperationException(_uniqueIdentifier);
            }

            _vpnSessionStatistics = sessionStatistics;
            _networkStateAwareness = networkStateAwareness;

            // Premium status defaults to false when the catalog has no value.
            _userTypePremiumProvider = valueProviderCatalog.Get<Bool>(UserTypesProvider.UniqueIdentifierPremium, Bool.False);

            _lockObject = new object();
            _trafficStatisticsData = TrafficStatisticsData.Create();
            _lastTimestamp = DateTime.Now;

            _vpnSessionStatistics.CountersChanged += VpnSessionStatisticsOnCountersChanged;
            _networkStateAwareness.IsTrafficDivertedChanged += NetworkStateAwarenessOnIsTrafficDivertedChanged;
            _userTypePremiumProvider.TryObserveValueChanged(UserTypePremiumProviderOnValueChanged, out _eventSubscription);

            var calculationIntervalMilliseconds = CalculationInterval;
            // The timer is created stopped; it starts only when traffic diversion turns on or
            // premium status changes.
            _calculationTimer = new Timer(calculationIntervalMilliseconds.TotalMilliseconds);
            _calculationTimer.Elapsed += CalculationTimerOnElapsed;
            // Loading runs in the background, so counter events may arrive before the saved record
            // replaces the empty one.
            Task.Run(DoInit);
        }

        public void Dispose()
        {
            _calculationTimer.Elapsed -= CalculationTimerOnElapsed;
            _calculationTimer.Dispose();
            _vpnSessionStatistics.CountersChanged -= VpnSessionStatisticsOnCountersChanged;
            _networkStateAwareness.IsTrafficDivertedChanged -= NetworkStateAwarenessOnIsTrafficDivertedChanged;
            _eventSubscription.Dispose();
        }

        public event ValueEventHandler<UserTrafficStatistics[]> TrafficStatisticsChanged;
        public event ValueEventHandler<double> SpeedChanged;

        public UserTrafficStatistics[] GetGroupedTrafficStatistics()
        {
            var groupedUserTrafficStatistics = new List<UserTrafficStatistics>(24);

            var currentHour = DateTime.Now.Hour;

            lock (_lockObject)
            {
                // For hours 0 to 22 the array is rotated so the current hour comes first, then
                // older hours backwards. At hour 5 the order is 5..0, then 23..6. At hour 23 a
                // plain reversal already gives that order.
                if (currentHour < 23)
                {
                    groupedUserTrafficStatistics.AddRange(
                        _trafficStatisticsData.UserTrafficStatistics.Take(currentHour + 1).Reverse()
                    );
                    groupedUserTrafficStatistics.AddRange(
                        _trafficStatisticsData.UserTrafficStatistics.Skip(currentHour + 1).Take(24 - currentHour)
                            .Reverse()
                    );

                    return GroupStatisticsForLastDay(groupedUserTrafficStatistics);
                }

                return GroupStatisticsForLastDay(
                    Enumerable.Reverse(_trafficStatisticsData.UserTrafficStatistics).ToList()
                );
            }
        }

        /// <summary>
        /// Sums adjacent pairs into two-hour buckets, so the newest-first list from the previous
        /// method gives 5+4, 3+2, 1+0, 23+22 and so on. The loop reads index i + 1, so the list
        /// needs an even count.
        /// </summary>
        private static UserTrafficStatistics[] GroupStatisticsForLastDay(
            [NotNull] IList<UserTrafficStatistics> userTrafficStatistics
        )
        {
            Check.NotNull(userTrafficStatistics, nameof(userTrafficStatistics));

            var groupedTrafficStatistics = new List<UserTrafficStatistics>(userTrafficStatistics.Count / 2);

            for (var i = 0; i < userTrafficStatistics.Count; i += 2)
            {
                var first = userTrafficStatistics[i];
                var second = userTrafficStatistics[i + 1];
                var rx = first.Rx + second.Rx;
                var tx = first.Tx + second.Tx;
                var userTrafficStatistic = new UserTrafficStatistics(rx, tx);

                groupedTrafficStatistics.Add(userTrafficStatistic);
            }

            return groupedTrafficStatistics.ToArray();
        }

        private void SetEmptyTrafficStatistics(int startHour, int endHour)
        {
            // The lock is re-entrant, so UpdateTrafficStatistics calls this while it already holds
            // the lock.
            lock (_lockObject)
            {
                for (var i = startHour; i <= endHour; i++)
                {
                    _trafficStatisticsData.UserTrafficStatistics[i] = new UserTrafficStatistics(0, 0);
                }
            }
        }

        private void VpnSessionStatisticsOnCountersChanged(object sender, ValueEventArgs<VpnConnectionCounters> e)
        {
            // Traffic outside the VPN is not counted. The stored old counters are then not
            // refreshed, so the next accepted event measures from the last accepted one.
            if (!_networkStateAwareness.IsTrafficDiverted)
            {
                return;
            }

            var vpnCounters = e.Value;

            UpdateTrafficStatistics(vpnCounters.ReceivedBytes, vpnCounters.TransmittedBytes);
            // VpnConnectionCounters supports subtraction, giving the bytes moved since the
            // previous event.
            UpdateTrafficNetworkSpeed(vpnCounters - _oldVpnConnectionCounters);

            _oldVpnConnectionCounters = vpnCounters;
            _oldDatetime = DateTime.Now;
        }

        private void NetworkStateAwarenessOnIsTrafficDivertedChanged(object sender, ValueEventArgs<bool> e)
        {
            if (e.Value)
            {
                _calculationTimer.Start();
            }
            else
            {
                _calculationTimer.Stop();
            }

            // Both diversion directions clear the baselines and the peak speed, so each session
            // starts measuring fresh.
            _previousRxBytes = 0;
            _previousTxBytes = 0;

            UserTrafficStatistics.Speed = 0; // Reset speed
        }

        private void CalculationTimerOnElapsed(object sender, ElapsedEventArgs e)
        {
            // System.Timers can raise Elapsed after Stop, because the callback is queued on the
            // thread pool; this check drops such late ticks.
            if (!_calculationTimer.Enabled)
            {
                return;
            }

            var groupedTrafficStatistics = GetGroupedTrafficStatistics();
            TrafficStatisticsChanged.SafeEmit(this, groupedTrafficStatistics);
            SaveTrafficStatistics();
        }

        private void UserTypePremiumProviderOnValueChanged(object sender, EventArgs e)
        {
            // Pausing the timer keeps it from saving the old tier's data under the new tier while
            // the reload runs. The timer restarts whether or not traffic is diverted.
            _calculationTimer.Stop();
            LoadTrafficStatistics();
            _calculationTimer.Start();
        }

        private void UpdateTrafficStatistics(long receivedBytes = 0, long transmittedBytes = 0)
        {
            var currentTime = DateTime.Now;
            var currentHour = currentTime.Hour;

            lock (_lockObject)
            {
                // Stale slots are cleared before adding bytes. On the same day, hours after the
                // last update up to now are zeroed. After 24 hours or more, the whole array is
                // rebuilt. Across midnight within 24 hours, the tail and head are zeroed: a last
                // update at 22:30 and a current time of 01:10 clear hours 23, 0 and 1.
                if (currentTime.Date == _lastTimestamp.Date)
                {
                    if (currentTime.Hour - _lastTimestamp.Hour > 0)
                    {
                        // Set empty values for all hours between now and last update
                        SetEmptyTrafficStatistics(_lastTimestamp.Hour + 1, currentTime.Hour);
                    }
                }
                else if ((currentTime - _lastTimestamp).TotalHours >= 24) // Check if it's a day later now
                {
                    // Reset all traffic values, because the day has changed and the last update was more than 24h before
                    _trafficStatisticsData.UserTrafficStatistics = UserTrafficStatistics.CreateHourlyStatistics();
                }
                else
                {
                    // Set empty values for all hours between now and last update (including the ones from the tomorrow)
                    SetEmptyTrafficStatistics(_lastTimestamp.Hour + 1, 23);
                    SetEmptyTrafficStatistics(0, currentHour);
                }

                // Incoming counters are cumulative, so only the growth since the previous call is
                // added to the current hour.
                var transmittedBytesDifference = receivedBytes - _previousRxBytes;
                var receivedBytesDifference = transmittedBytes - _previousTxBytes;

                _trafficStatisticsData.UserTrafficStatistics[currentHour].Rx += transmittedBytesDifference;
                _trafficStatisticsData.UserTrafficStatistics[currentHour].Tx += receivedBytesDifference;

                _previousRxBytes = receivedBytes;
                _previousTxBytes = transmittedBytes;
                _lastTimestamp = currentTime;
            }
        }

        private void UpdateTrafficNetworkSpeed(VpnConnectionCounters counters)
        {
            // The counter difference is split into its two byte counts, which are added together.
            var (transmitted, received) = counters;
            var bytesPerSecond = transmitted + received;

            var timeDifference = DateTime.Now - _oldDatetime;
            // Skips a zero or backward clock step, which would divide by zero or give a negative
            // rate. On the first event _oldDatetime is still default, so the huge interval makes
            // the rate near zero.
            if (timeDifference <= TimeSpan.Zero)
            {
                return;
            }

            // Bytes per second is divided by the constant 131072 and rounded to one decimal.
            var speed = Math.Round(bytesPerSecond / timeDifference.TotalSeconds / 131072, 1);
            // Speed only rises; the value kept is the session's peak, held in
            // UserTrafficStatistics' shared Speed property.
            if (speed <= UserTrafficStatistics.Speed)
            {
                return;
            }

            UpdateSpeed(speed);
        }

        private void UpdateSpeed(double speed)
        {
            UserTrafficStatistics.Speed = speed;
            SpeedChanged.SafeEmit(this, speed);
        }

        private void DoInit()
        {
            // The empty update after loading clears slots that went stale since the saved
            // last-active time and stamps _lastTimestamp. With the baselines at zero, it adds no
            // bytes.
            LoadTrafficStatistics();
            UpdateTrafficStatistics();
        }

        private void LoadTrafficStatistics()
        {
            // With nothing saved yet, the freshly created empty record stays in use.
            if (_trafficStatisticsDataValuable.Value == null)
            {
                return;
            }

            var trafficStatisticsData = TrafficStatisticsData.Load(_trafficStatisticsDataValuable.Value);

            // The saved record holds both tiers; the premium flag picks which hourly array and
            // last-active time become current.
            if ((bool)_userTypePremiumProvider.Value)
            {
                trafficStatisticsData.UserTrafficStatistics = trafficStatisticsData.PremiumUserTrafficStatistics;
                _lastTimestamp = trafficStatisticsData.PremiumUserLastActiveSessionDateTime;
            }
            else
            {
                trafficStatisticsData.UserTrafficStatistics = trafficStatisticsData.FreeUserTrafficStatistics;
                _lastTimestamp = trafficStatisticsData.FreeUserLastActiveSessionDateTime;
            }

            lock (_lockObject)
            {
                _trafficStatisticsData = trafficStatisticsData;
            }
        }

        private void SaveTrafficStatistics()
        {
            lock (_lockObject)
            {
                // The working array is written back into the active tier's slot with the current
                // time as its last-active time. The whole record is then stored, which keeps the
                // other tier's data.
                if ((bool)_userTypePremiumProvider.Value)
                {
                    _trafficStatisticsData.PremiumUserTrafficStatistics =
                        _trafficStatisticsData.UserTrafficStatistics;
                    _trafficStatisticsData.PremiumUserLastActiveSessionDateTime = DateTime.Now;
                }
                else
                {
                    _trafficStatisticsData.FreeUserTrafficStatistics = _trafficStatisticsData.UserTrafficStatistics;
                    _trafficStatisticsData.FreeUserLastActiveSessionDateTime = DateTime.Now;
                }

                _trafficStatisticsDataValuable.Value =
                    TrafficStatisticsData.Load(_trafficStatisticsData);
            }
        }

        static User24HourTrafficService()
        {
            CalculationInterval = TimeSpan.FromSeconds(1);
        }
    }
}
