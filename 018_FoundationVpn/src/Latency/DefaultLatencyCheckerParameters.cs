/*
 * Holds the latency checker's settings (enabled flag, ping count, warmup ping count and check
 * interval). The constructor seeds them from LatencyCheckerSettings.Default, and once Initialize
 * subscribes to the discoverer, updated settings from its stream replace them. Every getter
 * returns a per-class quirk override when one exists and otherwise the backing field. Setters do
 * nothing while a quirk covers their property. Only IsEnabled and CheckInterval raise change
 * events. Dispose ends the subscription.
 */
using System;
using System.Globalization;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Debugging;
using Foundation.Common.Reactive;
using Foundation.Composition;
using Foundation.Vpn.ServiceDiscovery;
using Foundation.Vpn.ServiceDiscovery.LatencyChecker;
using NLog;

namespace Foundation.Vpn.Latency
{
    internal sealed class DefaultLatencyCheckerParameters : ILatencyCheckerParametersInternal, IInitializable
    {
        /// <summary>
        /// Quirks are scoped to this class's name, and each property looks up its override by its
        /// own name.
        /// </summary>
        private static readonly QuirkContainer quirks = ((QuirkContainer)Quirks.Instance)[nameof(DefaultLatencyCheckerParameters)];
        private static readonly ILogger logger = LogManager.GetCurrentClassLogger();

        private readonly IServiceConfigurationDiscoverer<LatencyCheckerSettings> latencyCheckerSettingsDiscoverer;
        private readonly DisposableBag subscriptions;

        private bool isEnabled;
        private int pings;
        private int warmupPings;
        private TimeSpan checkInterval;

        public DefaultLatencyCheckerParameters([NotNull] IServiceConfigurationDiscoverer<LatencyCheckerSettings> latencyCheckerSettingsDiscoverer)
        {
            Check.NotNull(latencyCheckerSettingsDiscoverer, nameof(latencyCheckerSettingsDiscoverer));

            this.latencyCheckerSettingsDiscoverer = latencyCheckerSettingsDiscoverer;
            this.subscriptions = new DisposableBag(1);
            this.UpdateSettings(LatencyCheckerSettings.Default);
        }

        public event ValueEventHandler<bool> IsEnabledChanged;

        public event ValueEventHandler<TimeSpan> CheckIntervalChanged;

        public bool IsEnabled
        {
            // A null quirk value means no override, so the field is wrapped as Bool and then
            // unwrapped back to bool.
            get => (bool)(quirks.Get<Bool>(nameof(IsEnabled)).Value ?? (Bool)this.isEnabled);
            set
            {
                // While a quirk exists the field keeps its last pre-quirk value and no event
                // fires, so removing the quirk exposes that older value.
                if (this.isEnabled != value && !quirks.Contains(nameof(IsEnabled)))
                {
                    this.isEnabled = value;
                    this.OnIsEnabledChanged(value);
                }
            }
        }

        public int Pings
        {
            get => (int)(quirks.Get<Integer>(nameof(Pings)).Value ?? (Integer)this.pings);
            set
            {
                // The range check runs only after the equality and quirk checks, so writing 0
                // while a Pings quirk exists returns silently instead of throwing.
                if (this.pings != value && !quirks.Contains(nameof(Pings)))
                {
                    if (value <= 0)
                    {
                        throw new ArgumentOutOfRangeException(nameof(value), value, "Pings should be positive");
                    }

                    this.pings = value;
                }
            }
        }

        public int WarmupPings
        {
            get => (int)(quirks.Get<Integer>(nameof(WarmupPings)).Value ?? (Integer)this.warmupPings);
            set
            {
                if (this.warmupPings != value && !quirks.Contains(nameof(WarmupPings)))
                {
                    // Zero is accepted here, unlike Pings, which must be at least 1.
                    if (value < 0)
                    {
                        throw new ArgumentOutOfRangeException(nameof(value), value, "Warmup pings shouldn't be negative");
                    }

                    this.warmupPings = value;
                }
            }
        }

        public TimeSpan CheckInterval
        {
            get => (TimeSpan)(quirks.Get<TimeDuration>(nameof(CheckInterval)).Value ?? (TimeDuration)this.checkInterval);
            set
            {
                if (this.checkInterval != value && !quirks.Contains(nameof(CheckInterval)))
                {
                    this.checkInterval = value;
                    this.OnCheckIntervalChanged(value);
                }
            }
        }

        public void Initialize()
        {
            // Settings published before this call are not received, and the bag was created with a
            // capacity of 1 for this single subscription.
            this.subscriptions.Add(this.latencyCheckerSettingsDiscoverer.GetObservable().Subscribe(this.HandleLatencyCheckerSettingsUpdated));
        }

        public void Dispose()
        {
            this.subscriptions.Dispose();
        }

        private void OnIsEnabledChanged(bool value)
        {
            this.IsEnabledChanged.SafeEmit(this, value);
        }

        private void OnCheckIntervalChanged(TimeSpan value)
        {
            this.CheckIntervalChanged.SafeEmit(this, value);
        }

        private void UpdateSettings(LatencyCheckerSettings value)
        {
            logger.Trace(CultureInfo.InvariantCulture, "Updating settings of latency checker to new value: {0} {{ {1}: {2}, {3}: {4}, {5}: {6}, {7}: {8} }}", nameof(LatencyCheckerSettings), nameof(value.IsEnabled), value.IsEnabled, nameof(value.Pings), value.Pings, nameof(value.WarmupPings), value.WarmupPings, nameof(value.CheckInterval), value.CheckInterval);

            // Assignments run in this order, so if Pings throws, IsEnabled has already been stored
            // and its event already raised.
            this.IsEnabled = value.IsEnabled;
            this.Pings = value.Pings;
            this.WarmupPings = value.WarmupPings;
            this.CheckInterval = value.CheckInterval;
        }

        private void HandleLatencyCheckerSettingsUpdated(LatencyCheckerSettings value)
        {
            logger.Trace("Handling latency checker settings update");

            // The incoming settings are compared with the getters, so a value held by a quirk
            // counts as the current value.
            if (this.IsSettingsChanged(value))
            {
                this.UpdateSettings(value);
            }
        }

        private bool IsSettingsChanged(LatencyCheckerSettings value)
        {
            // A difference in any one field triggers a full UpdateSettings, and the unchanged
            // setters then return early because of their equality checks.
            return value.IsEnabled != this.IsEnabled ||
                   value.Pings != this.Pings ||
                   value.WarmupPings != this.WarmupPings ||
                   value.CheckInterval != this.CheckInterval;
        }
    }
}
