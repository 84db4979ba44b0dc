/*
 * Merges several power-mode event sources into one. The constructor subscribes to every source,
 * and the class re-raises Suspended and Resumed itself. A lock-guarded flag lets a suspend through
 * only when not already suspended, and a resume only after a suspend, so duplicate notifications
 * from several sources collapse into one alternating pair. Dispose unsubscribes from every source.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Foundation.Annotations;
using NLog;

namespace Foundation.Common.Power
{
    [PublicAPI]
    public sealed class PowerModeEventsAggregator : IPowerModeEvents
    {
        /// <summary>
        /// Enumerated twice, at construction and in Dispose. A lazily built sequence that yields
        /// new objects each time would leave the first subscriptions attached.
        /// </summary>
        private readonly IEnumerable<IPowerModeEvents> m_PowerModeEvents;
        private readonly object m_SyncRoot;
        private bool m_IsSuspended;

        public PowerModeEventsAggregator([NotNull] IEnumerable<IPowerModeEvents> powerModeEvents)
        {
            m_SyncRoot = new object();

            Check.NotNull(powerModeEvents, nameof(powerModeEvents));

            m_PowerModeEvents = powerModeEvents;

            foreach (var events in m_PowerModeEvents)
            {
                events.Suspended += HandlePowerModeSuspended;
                events.Resumed += HandlePowerModeResumed;
            }
        }

        public event EventHandler Suspended;

        public event EventHandler Resumed;

        public void Dispose()
        {
            foreach (var events in m_PowerModeEvents)
            {
                events.Suspended -= HandlePowerModeSuspended;
                events.Resumed -= HandlePowerModeResumed;
            }
        }

        private void HandlePowerModeSuspended(object sender, EventArgs a)
        {
            lock (m_SyncRoot)
            {
                // Example: two sources both report suspend. The first flips the flag and raises
                // Suspended; the second finds the flag set and is ignored. Resume behaves the same
                // way in reverse.
                if (!m_IsSuspended)
                {
                    m_IsSuspended = true;
                    s_Logger.Info(CultureInfo.InvariantCulture, "Received {0}", sender?.GetType().Name);
                    // Handlers run while the lock is held, so an event from another source waits
                    // until these handlers return.
                    EventHandlerExtensions.SafeInvoke(Suspended, this, a);
                }
            }
        }

        private void HandlePowerModeResumed(object sender, EventArgs a)
        {
            lock (m_SyncRoot)
            {
                if (m_IsSuspended)
                {
                    m_IsSuspended = false;
                    s_Logger.Info(CultureInfo.InvariantCulture, "Received {0}", sender?.GetType().Name);
                    EventHandlerExtensions.SafeInvoke(Resumed, this, a);
                }
            }
        }

        private static readonly ILogger s_Logger = LogManager.GetCurrentClassLogger();
    }
}
