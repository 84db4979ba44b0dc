/*
 * Tracks the traffic counters of the active VPN connection by polling them every five seconds
 * while a session runs, and raises CountersChanged when the reading moves by more than a byte
 * threshold. Initialize subscribes to the session events. Start and restart store the connection
 * info and arm the timer, while a broken connection or a session end stops the timer and resets
 * the counters to zero. The timer callback runs on a thread-pool thread and shares the last
 * counters with those handlers. Dispose unsubscribes and releases the timer.
 */
using System;
using System.Threading;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Common.Debugging;
using Foundation.Composition;
using NLog;

namespace Foundation.Vpn.Internal
{
    internal sealed class VpnSessionStatistics
        : IVpnSessionStatistics,
          IInitializable,
          IDisposable
    {
        private static readonly ILogger Logger
                                  = LogManager.GetCurrentClassLogger();

        private static readonly TimeSpan CountersPollPeriod
                                     = TimeSpan.FromSeconds(5);

        private readonly IVpnSessionEvents mVpnSessionEvents;

        private readonly IValueProvider<long> mTrafficThresholdValue;

        private readonly Timer mCountersPollTimer;

        private IVpnConnectionInfo mVpnConnectionInfo;

        private VpnConnectionCounters mLastCounters;

        public VpnSessionStatistics(IVpnSessionEvents vpnSessionEvents)
        {
            Check.NotNull(vpnSessionEvents, nameof(vpnSessionEvents));

            mVpnSessionEvents = vpnSessionEvents;

            mTrafficThresholdValue = Quirks.Instance.Get<long>(
                "VpnConnection.TrafficThreshold");

            // Built with only a callback, the timer has no due time, so it stays idle until a
            // session starts.
            mCountersPollTimer = new Timer(CountersPollCallback);
        }

        public event ValueEventHandler<VpnConnectionCounters> CountersChanged;

        public VpnConnectionCounters Counters
        {
            get => mLastCounters;
            private set => mLastCounters = value;
        }

        /// <summary>
        /// Byte count that a change must exceed before it is reported; a configured value of 0
        /// falls back to 1024.
        /// </summary>
        private long TrafficThreshold
        {
            get
            {
                if (mTrafficThresholdValue.Value != 0)
                {
                    return mTrafficThresholdValue.Value;
                }

                return 1024;
            }
        }

        public void Dispose()
        {
            mVpnSessionEvents.SessionStarted -= OnSessionStarted;
            mVpnSessionEvents.SessionRestarted -= OnSessionStarted;
            mVpnSessionEvents.ConnectionBroken -= OnConnectionBroken;
            mVpnSessionEvents.SessionEnded -= OnSessionEnded;

            mCountersPollTimer.Dispose();
        }

        public void Initialize()
        {
            mVpnSessionEvents.SessionStarted += OnSessionStarted;
            // A restart is handled like a start: it replaces the connection info and re-arms the
            // timer.
            mVpnSessionEvents.SessionRestarted += OnSessionStarted;
            mVpnSessionEvents.ConnectionBroken += OnConnectionBroken;
            mVpnSessionEvents.SessionEnded += OnSessionEnded;
        }

        private void OnSessionStarted(
            object sender,
            ValueEventArgs<IVpnConnectionInfo> info)
        {
            mVpnConnectionInfo = info.Value;

            // The first poll comes one period after the start, not at once.
            mCountersPollTimer.Change(CountersPollPeriod, CountersPollPeriod);
        }

        private void OnSessionEnded(
            object sender,
            ValueEventArgs<IVpnConnectionInfo> info)
        {
            mCountersPollTimer.Change(Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);

            // Going back to Zero means the next session's first reading skips the threshold check.
            Counters = VpnConnectionCounters.Zero;
        }

        private void OnConnectionBroken(object sender, EventArgs args)
        {
            mCountersPollTimer.Change(Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);

            Counters = VpnConnectionCounters.Zero;
        }

        /// <summary>
        /// Example with a threshold of 1024: if the difference from the stored reading has 800
        /// total bytes, the callback returns and keeps the old value, so small increments add up
        /// until a later difference passes 1024.
        /// </summary>
        private void CountersPollCallback(object state)
        {
            VpnConnectionCounters newCounters = mVpnConnectionInfo
                                               .GetStatistics();

            if (Counters == newCounters)
            {
                return;
            }

            // A drop is logged, and the lower reading is then adopted without the threshold check.
            if (newCounters < Counters)
            {
                Logger.Warn("Counters have been reset unexpectedly!");
            }

            // On the first change after a start or reset, the new reading is adopted without the
            // threshold check.
            if (Counters != VpnConnectionCounters.Zero)
            {
                if (!(newCounters < Counters)
                    && (newCounters - Counters).TotalBytes <= TrafficThreshold)
                {
                    Logger.Trace("No new traffic");
                    return;
                }
            }

            Counters = newCounters;

            // Listeners only hear about adopted readings, so increments below the threshold are
            // held back.
            CountersChanged.Emit(this, newCounters);
        }
    }
}
