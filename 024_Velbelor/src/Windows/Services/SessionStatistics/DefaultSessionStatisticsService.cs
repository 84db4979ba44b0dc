/*
 * Mirrors the VPN session's traffic counters into one value and raises SessionCountersChanged
 * whenever that value really changes. The constructor seeds the value from the current statistics
 * and then subscribes to two sources. Counter updates replace the value, and the end of a session
 * resets it to zero. Reads and writes share one lock, while the event is raised outside it.
 * Dispose detaches both handlers.
 */
using System.Globalization;
using JetBrains.Annotations;
using Velbelor.Windows.Services.Messages;
using Foundation.Common;
using Foundation.Vpn;
using Foundation.Vpn.Common;
using NLog;

namespace Velbelor.Windows.Services.SessionStatistics
{
    /// <summary>
    /// Session statistics service implementation
    /// </summary>
    [UsedImplicitly]
    internal sealed class DefaultSessionStatisticsService : ISessionStatisticsService
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Guards _sessionCounters, since the VPN events that write it and the callers that read it
        /// may run on different threads.
        /// </summary>
        private readonly object _sessionLock;
        private TrafficCounters _sessionCounters;

        public event ValueEventHandler<TrafficCounters> SessionCountersChanged;

        private readonly IVpnSessionEvents _vpnSessionEvents;
        private readonly IVpnSessionStatistics _vpnSessionStatistic;

        public DefaultSessionStatisticsService(
            IVpnSessionEvents vpnSessionEvents,
            [NotNull] IVpnSessionStatistics vpnSessionStatistics)
        {
            _sessionLock = new object();
            _vpnSessionEvents = vpnSessionEvents.CheckNotNull("vpnSessionEvents");
            _vpnSessionStatistic = vpnSessionStatistics.CheckNotNull("vpnSessionStatistics");

            // Seeded before the handlers are attached, so the property holds a value even if no
            // update ever arrives. No listener can be attached yet, so the seed raises nothing.
            SessionCounters = (TrafficCounters)VpnSessionStatistic.Counters;

            VpnSessionEvents.SessionEnded += HandleSessionEnded;
            VpnSessionStatistic.CountersChanged += HandleCountersChanged;
        }

        private IVpnSessionEvents VpnSessionEvents
        {
            get { return _vpnSessionEvents; }
        }

        private IVpnSessionStatistics VpnSessionStatistic
        {
            get { return _vpnSessionStatistic; }
        }

        public TrafficCounters SessionCounters
        {
            get { lock (_sessionLock) return _sessionCounters; }

            private set
            {
                lock (_sessionLock)
                {
                    // Equal values return early, so listeners hear only real changes; a second
                    // reset to zero after a session has already ended raises no event.
                    if (_sessionCounters == value) return;
                    _sessionCounters = value;
                }

                // Emitted after the lock is released, so a handler that reads SessionCounters does
                // not run while the lock is held.
                SessionCountersChanged.SafeEmit(this, value);
            }
        }

        private void HandleSessionEnded(object sender, ValueEventArgs<IVpnConnectionInfo> e)
        {
            Logger.Trace("Session ended");
            // Clears the counters when a session ends, whatever the last reported values were.
            SessionCounters = TrafficCounters.Zero;
        }

        private void HandleCountersChanged(
            object sender,
            ValueEventArgs<VpnConnectionCounters> e)
        {
            Logger.Trace(CultureInfo.InvariantCulture, "{0}: {1:D}", GetType().Name, e.Value);
            SessionCounters = (TrafficCounters)e.Value;
        }

        public void Dispose()
        {
            // Detaches both handlers so the VPN sources stop calling into this service.
            VpnSessionEvents.SessionEnded -= HandleSessionEnded;
            VpnSessionStatistic.CountersChanged -= HandleCountersChanged;
        }
    }
}
