/*
 * Mirrors the VPN session's traffic counters into a lock-protected property and raises
 * SessionCountersChanged when the value really changes. The constructor seeds the value from the
 * statistics source and then subscribes. After that, each CountersChanged event replaces the value
 * and SessionEnded resets it to zero. The lock covers only the read and the compare-and-store, so
 * handlers on different threads may overlap. Dispose removes both subscriptions.
 */
namespace Velbelor.Windows.Services.SessionStatistics
{
    using System;
    using System.Globalization;
    using NLog;
    using Foundation.Common;
    using Foundation.Vpn;
    using IVpnSessionEvents = Foundation.Vpn.IVpnSessionEvents;
    using IVpnSessionStatistics = Foundation.Vpn.IVpnSessionStatistics;
    using Foundation.Vpn.Common;
    using Annotations = Foundation.Annotations;

    internal sealed class SessionStatisticsService : ISessionStatisticsService, IDisposable
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();
        private readonly object _sessionCountersLocker = new object();

        private TrafficCounters _sessionCounters;

        public SessionStatisticsService(IVpnSessionEvents vpnSessionEvents, IVpnSessionStatistics vpnSessionStatistic)
        {
            VpnSessionEvents = Annotations.Check.NotNull(vpnSessionEvents, "vpnSessionEvents");
            VpnSessionStatistic = Annotations.Check.NotNull(vpnSessionStatistic, "vpnSessionStatistic");

            // Seeding goes through the private setter before anyone can attach to
            // SessionCountersChanged, so no listener sees this first value as a change.
            SessionCounters = (TrafficCounters) VpnSessionStatistic.Counters;

            VpnSessionEvents.SessionEnded += HandleSessionEnded;
            VpnSessionStatistic.CountersChanged += HandleCountersChanged;
        }

        public event ValueEventHandler<TrafficCounters> SessionCountersChanged;

        private IVpnSessionEvents VpnSessionEvents { get; }

        private IVpnSessionStatistics VpnSessionStatistic { get; }

        public TrafficCounters SessionCounters
        {
            get
            {
                lock (_sessionCountersLocker)
                {
                    return _sessionCounters;
                }
            }
            private set
            {
                lock (_sessionCountersLocker)
                {
                    // TrafficCounters equality compares Rx and Tx, so repeated identical readings,
                    // such as two updates both at Rx=500 and Tx=200, raise the event only once.
                    if (_sessionCounters == value)
                    {
                        return;
                    }
                    _sessionCounters = value;
                }
                // The event is raised after the lock is released, so handler code never runs while
                // the lock is held.
                SessionCountersChanged.SafeEmit(this, value);
            }
        }

        private void HandleSessionEnded(object sender, ValueEventArgs<IVpnConnectionInfo> e)
        {
            Logger.Trace(nameof(HandleSessionEnded));
            // After a session ends, listeners see Rx=0 and Tx=0. If the counters are already zero,
            // no event fires.
            SessionCounters = TrafficCounters.Zero;
        }

        private void HandleCountersChanged(object sender, ValueEventArgs<VpnConnectionCounters> e)
        {
            Logger.Trace(CultureInfo.InvariantCulture, "{0}({1} = {2})", nameof(HandleCountersChanged), nameof(e.Value), e.Value);
            // e.Value converts through the implicit TrafficCounters operator, whose constructor
            // range-checks both byte counts against 0 to long.MaxValue.
            SessionCounters = e.Value;
        }

        /// <summary>
        /// Only detaches from the two sources. The last counters and any SessionCountersChanged
        /// subscribers stay as they are.
        /// </summary>
        public void Dispose()
        {
            VpnSessionEvents.SessionEnded -= HandleSessionEnded;
            VpnSessionStatistic.CountersChanged -= HandleCountersChanged;
        }
    }
}
