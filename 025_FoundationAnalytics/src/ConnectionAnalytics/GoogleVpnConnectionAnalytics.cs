/*
 * Reports VPN connection start and end events as Google Analytics event hits, acting as an
 * extension attached to a VPN connection. Connection state changes are not handled on the raising
 * thread but scheduled on an exclusive async execution queue. A start event is sent on each change
 * to Connected, and an end event carrying duration and byte counters when a Connected connection
 * becomes Disconnected. Sending is governed by settings that begin as defaults and are replaced by
 * a background query at construction and by settings-updated events from the event bus. A hit
 * counter and timestamp in a data container cap the number of hits per one-day window.
 */
namespace Foundation.Analytics.ConnectionAnalytics
{
    using Foundation.Analytics.GA;
    using Foundation.Analytics.GA.Builder;
    using Foundation.Common;
    using Foundation.Common.Data;
    using Foundation.Common.Diagnostics;
    using Foundation.Common.Events;
    using Foundation.Common.Threading;
    using Foundation.Vpn.Common;
    using Foundation.Vpn.Sdk;
    using Foundation.Vpn.Sdk.IoC;
    using Foundation.Vpn.ServiceDiscovery;
    using Foundation.Vpn.ServiceDiscovery.Events;
    using NLog;
    using System;
    using System.Globalization;
    using System.ServiceModel;
    using System.Threading;
    using System.Threading.Tasks;

    internal sealed class GoogleVpnConnectionAnalytics : IExtension<IVpnConnection>, IDisposable
    {
        /// <summary>
        /// The log.
        /// </summary>
        private static readonly ILogger Log;

        /// <summary>
        /// The resend interval.
        /// </summary>
        private static readonly TimeSpan ResendInterval;

        /// <summary>
        /// The exclusive async execution queue.
        /// </summary>
        private readonly ExclusiveAsyncExecutionQueue executionQueue;

        /// <summary>
        /// The property tracker.
        /// </summary>
        private readonly IPropertyTracker propertyTracker;

        /// <summary>
        /// The application version.
        /// </summary>
        private readonly string applicationVersion;

        /// <summary>
        /// The count of connection events.
        /// </summary>
        private readonly IValuable<long> eventsCount;

        /// <summary>
        /// The last connection events time.
        /// </summary>
        private readonly IValuable<DateTimeOffset> lastEventsTime;

        /// <summary>
        /// The subscription.
        /// </summary>
        private readonly ISubscription subscription;

        /// <summary>
        /// The owner.
        /// </summary>
        private IVpnConnection owner;

        /// <summary>
        /// The connection state.
        /// </summary>
        private VpnConnectionState connectionState;

        /// <summary>
        /// The connection timer.
        /// </summary>
        private ValueStopwatch connectionTimer;

        /// <summary>
        /// The Google Analytics settings.
        /// </summary>
        private GoogleAnalyticsSettings settings;

        /// <summary>
        /// The connection analytics parameters.
        /// </summary>
        private readonly IConnectionAnalyticsParameters connectionAnalyticsParameters;

        /// <summary>
        /// The analytics hit factory.
        /// </summary>
        private readonly IAnalyticsHitFactory analyticsHitFactory;

        /// <summary>
        /// The analytics settings discoverer.
        /// </summary>
        private readonly IGoogleAnalyticsSettingsDiscoverer settingsDiscoverer;

        /// <summary>
        /// Initializes a new instance of the <see cref="GoogleVpnConnectionAnalytics"/> class.
        /// </summary>
        /// <param name="connectionAnalyticsParameters">
        /// The connection analytics parameters.
        /// </param>
        /// <param name="hitFactory">
        /// The hit factory.
        /// </param>
        /// <param name="settingsDiscoverer">
        /// The settings discoverer.
        /// </param>
        /// <param name="trackerFactory">
        /// The tracker factory.
        /// </param>
        /// <param name="instance">
        /// The product instance.
        /// </param>
        /// <param name="eventBus">
        /// The event bus.
        /// </param>
        /// <param name="dataContainer">
        /// The data container.
        /// </param>
        public GoogleVpnConnectionAnalytics(IConnectionAnalyticsParameters connectionAnalyticsParameters, IAnalyticsHitFactory hitFactory, IGoogleAnalyticsSettingsDiscoverer settingsDiscoverer, IPropertyTrackerFactory trackerFactory, IProductInstance instance, IEventBus eventBus, [Container("VpnExtensions")] IDataContainer dataContainer)
        {
            // State changes go through this queue instead of running on the thread that raised
            // them; HandleStateChanged logs an error when Schedule returns false.
            executionQueue = new ExclusiveAsyncExecutionQueue();
            // Until InvalidateConfiguration or a settings-updated event replaces them, the default
            // settings decide whether hits are sent and what cap applies.
            settings = GoogleAnalyticsSettings.Default;
            this.connectionAnalyticsParameters = Guard.NotNull(connectionAnalyticsParameters, nameof(connectionAnalyticsParameters));
            analyticsHitFactory = Guard.NotNull(hitFactory, nameof(hitFactory));
            this.settingsDiscoverer = Guard.NotNull(settingsDiscoverer, nameof(settingsDiscoverer));
            Guard.NotNull(trackerFactory, nameof(trackerFactory));
            Guard.NotNull(instance, nameof(instance));
            Guard.NotNull(eventBus, nameof(eventBus));
            Guard.NotNull(dataContainer, nameof(dataContainer));
            // One tracker is created per instance and used for every hit sent by Track.
            propertyTracker = trackerFactory.Create(connectionAnalyticsParameters.TrackingId, connectionAnalyticsParameters.Identification);
            applicationVersion = instance.Version.ToString(3);
            subscription = eventBus.Subscribe<GoogleAnalyticsSettingsUpdatedEvent>(HandleGoogleAnalyticsSettingsUpdated);
            // The hit counter and the window start are kept in the data container under fixed keys
            // rather than in fields, starting at 0 and MinValue when nothing is stored yet.
            eventsCount = dataContainer.CreateValuable<long>("Foundation.Analytics.GoogleAnalytics.Count", 0L);
            DateTimeOffset date;
            date = DateTimeOffset.MinValue;
            lastEventsTime = dataContainer.CreateValuable<DateTimeOffset>("Foundation.Analytics.GoogleAnalytics.LastSend", date);
            // MinValue means no window has started, so the first window begins now instead of
            // Track resetting it on its first call.
            if ((lastEventsTime.Value == date ))
            {
                lastEventsTime.Value = DateTimeOffset.UtcNow;
            }
            // Started without awaiting; InvalidateConfiguration catches its own exceptions, so a
            // failed query only leaves the current settings in place.
            Task.Run(InvalidateConfiguration);
        }

        private IConnectionAnalyticsParameters ConnectionAnalyticsParameters
        {
            get
            {
                return connectionAnalyticsParameters;
            }
        }

        private IAnalyticsHitFactory AnalyticsHitFactory
        {
            get
            {
                return analyticsHitFactory;
            }
        }

        private IGoogleAnalyticsSettingsDiscoverer SettingsDiscoverer
        {
            get
            {
                return settingsDiscoverer;
            }
        }

        /// <inheritdoc />
        public void Attach(IVpnConnection owner)
        {
            Log.Trace("VpnConnectionAnalytics.Attach()");
            this.owner = Guard.NotNull(owner, nameof(owner));
            // Recording the current state lets the first handled change be compared with it, so a
            // repeated notification of that same state is ignored.
            connectionState = owner.State;
            owner.StateChanged += HandleStateChanged;
        }

        /// <inheritdoc />
        public void Detach(IVpnConnection owner)
        {
            Log.Trace("VpnConnectionAnalytics.Detach()");
            Guard.NotNull(owner, nameof(owner));
            owner.StateChanged -= HandleStateChanged;
        }

        private void HandleStateChanged(object sender, VpnConnectionStateEventArgs e)
        {
            VpnConnectionState state = e.State;
            // Only a concrete VpnConnection is handled, since the handler reads its Info and
            // ConnectionCounters; other senders are dropped without logging.
            VpnConnection connection = sender as VpnConnection;
            if ((connection == null ))
            {
                return;
            }
            if ((!executionQueue.Schedule(UnsafeHandleStateChanged, connection, state) ))
            {
                Log.Error((IFormatProvider)CultureInfo.InvariantCulture, "Failed to schedule \'{0}\' because asynchronous execution queue was canceled.", "Analytics");
            }
        }

        private async Task UnsafeHandleStateChanged(VpnConnection connection, VpnConnectionState state)
        {
            Log.Trace((IFormatProvider)CultureInfo.InvariantCulture, "VpnConnectionState: {0}", state);
            // A notification that repeats the last seen state sends nothing and does not restart
            // the connection timer.
            if (state == connectionState)
            {
                return;
            }

            try
            {
                // Returning here still runs the finally block, so connectionState keeps following
                // the connection while analytics is disabled.
                if (!settings.IsEnabled)
                {
                    return;
                }

                switch (state)
                {
                    case VpnConnectionState.Disconnected:
                        // Only Connected to Disconnected produces an end event; for example
                        // Connecting to Disconnected sends nothing.
                        if (connectionState != VpnConnectionState.Connected)
                        {
                            break;
                        }

                        // Milliseconds since the timer was started in the Connected case of an
                        // earlier call.
                        long duration = connectionTimer.ElapsedMilliseconds;
                        connection.ConnectionCounters.Deconstruct(out long received, out long transmitted);
                        Guid endSessionId = connection.Info.SessionId;
                        // An empty session id is replaced by a random one, so the label is never
                        // empty, but the start and end events of that session then carry different
                        // labels.
                        if (endSessionId == Guid.Empty)
                        {
                            endSessionId = Guid.NewGuid();
                        }
                        EventHitBuilder endEvent = AnalyticsHitFactory.Event(ConnectionAnalyticsParameters.ConnectionCategoryName, ConnectionAnalyticsParameters.ConnectionEndActionName)
                            .EventLabel(endSessionId)
                            .CustomDimension(ConnectionAnalyticsParameters.VersionDimensionNumber, applicationVersion)
                            .CustomMetric(ConnectionAnalyticsParameters.DurationMetricsNumber, duration)
                            .CustomMetric(ConnectionAnalyticsParameters.ReceivedBandwidthMetricsNumber, received)
                            .CustomMetric(ConnectionAnalyticsParameters.TransmittedBandwidthMetricsNumber, transmitted);
                        await Track(endEvent);
                        break;

                    case VpnConnectionState.Connected:
                        // The timer restarts on every change into Connected, before the start
                        // event is tracked, so the duration is measured even if that hit is
                        // skipped or fails.
                        connectionTimer = ValueStopwatch.StartNew();
                        Guid startSessionId = connection.Info.SessionId;
                        if (startSessionId == Guid.Empty)
                        {
                            startSessionId = Guid.NewGuid();
                        }
                        EventHitBuilder startEvent = AnalyticsHitFactory.Event(ConnectionAnalyticsParameters.ConnectionCategoryName, ConnectionAnalyticsParameters.ConnectionStartActionName)
                            .EventLabel(startSessionId)
                            .CustomDimension(ConnectionAnalyticsParameters.VersionDimensionNumber, applicationVersion);
                        await Track(startEvent);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and reported but not rethrown, so the queued task completes
                // and later state changes are still handled.
                Log.Error(ex, "An error during updating connection status ({0} -> {1})", connectionState, state);
                ExceptionPolicy.ReportException(ex);
            }
            finally
            {
                // Runs on every path past the duplicate check, including disabled settings and
                // exceptions, so the next change is always compared with this state.
                connectionState = state;
            }
        }

        private async Task Track(HitBuilder builder)
        {
            // A cap of zero or less turns off the limit, but the counter below is still
            // incremented for each hit.
            if (settings.MaxEventsCap > 0L)
            {
                // The window is fixed from its start, not rolling: with a one-day interval, a
                // window started 25 hours ago resets the counter to 0 and starts a new window now,
                // while one started 23 hours ago keeps its count.
                if (DateTimeOffset.UtcNow - lastEventsTime.Value >= ResendInterval)
                {
                    eventsCount.Value = 0L;
                    lastEventsTime.Value = DateTimeOffset.UtcNow;
                }
                // With a cap of 100, the hit that would be the 101st in the window is skipped and
                // not counted.
                if (eventsCount.Value >= settings.MaxEventsCap)
                {
                    Log.Warn((IFormatProvider)CultureInfo.InvariantCulture, "Skipping Google event because maximum number of events per day is reached ({0}).", settings.MaxEventsCap);
                    return;
                }
            }
            // Counted before sending, so a hit whose Track call throws still uses a slot in the
            // window.
            eventsCount.Value += 1L;
            await propertyTracker.Track(builder);
        }

        private async Task InvalidateConfiguration()
        {
            try
            {
                // The settings field is replaced only on success; on failure the previous
                // settings, initially the defaults, stay in use.
                settings = await SettingsDiscoverer.QueryGoogleAnalyticsSettings(CancellationToken.None).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "An error during updating connection status ({0})", "Analytics");
            }
        }

        private void HandleGoogleAnalyticsSettingsUpdated(GoogleAnalyticsSettingsUpdatedEvent evt)
        {
            Guard.NotNull(evt, nameof(evt));
            Log.Info((IFormatProvider)CultureInfo.InvariantCulture, "Google Settings updated. Data collection is {0}abled.", evt.Settings.IsEnabled ? "EN": "DIS");
            // The whole settings object, including the cap, is replaced and applies from the next
            // state change the queue handles.
            settings = evt.Settings;
        }

        public void Dispose()
        {
            // Only the event bus subscription is released; the connection handler stays attached
            // until Detach is called.
            subscription.Dispose();
        }

        static GoogleVpnConnectionAnalytics()
        {
            Log = LogManager.GetCurrentClassLogger();
            // Length of the window after which Track resets the hit counter.
            ResendInterval = TimeSpan.FromDays(1.0);
        }
    }
}
