/*
 * Reports VPN connection starts and ends as analytics event hits, sent through a property tracker
 * that is bound to a tracking id. Session events are scheduled on an execution queue, where the
 * start work restarts a shared stopwatch that the end work later reads for the duration metric,
 * along with byte counts. The tracking id begins as the configured one and changes when settings
 * discovery returns or announces a different id; that change swaps in a newly created property
 * tracker under a lock. Session events are handled only after Initialize subscribes to them, and
 * Dispose removes every subscription.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Foundation.Analytics.ConnectionAnalytics;
using Foundation.Analytics.GA;
using Foundation.Analytics.GA.Builder;
using Foundation.Analytics.GA.Parameters;
using Foundation.Common;
using Foundation.Common.Threading;
using Foundation.Vpn;
using Foundation.Vpn.Common;
using Foundation.Vpn.ServiceDiscovery;
using Foundation.Vpn.ServiceDiscovery.GoogleAnalytics;
using Foundation.Composition;
using Foundation.Vpn.Sdk;
using Foundation.Annotations;
using NLog;

namespace Foundation.Analytics.ConnectionAnalytics
{
    internal sealed class ConnectionAnalyticsTracker : IModuleScopeService, IDisposable
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Both session handlers schedule their work here, so the stopwatch field is touched only
        /// by work that runs through this queue.
        /// </summary>
        private readonly ExclusiveAsyncExecutionQueue _executionQueue;
        private readonly object _propertyTrackerLock;
        private readonly object _trackingIdLock;

        /// <summary>
        /// There is one stopwatch for all sessions, so an end hit measures the time since the most
        /// recent start hit, whichever session that start belonged to.
        /// </summary>
        private ValueStopwatch _connectionStopwatch;
        [CanBeNull] private IPropertyTracker _propertyTracker;
        /// <summary>
        /// Holds the id the current property tracker was built for, so that ApplyTrackingId can
        /// skip rebuilding the tracker when the same id arrives again.
        /// </summary>
        [NotNull] private string _trackingId;

        [NotNull] private readonly IGoogleAnalyticsParameters _googleAnalyticsParameters;
        [NotNull] private readonly IConnectionAnalyticsParameters _connectionAnalyticsParameters;
        [NotNull] private readonly IAnalyticsHitFactory _analyticsHitFactory;
        [NotNull] private readonly IServiceConfigurationDiscoverer<GoogleAnalyticsSettings> _settingsDiscoverer;
        [NotNull] private readonly IPropertyTrackerFactory _propertyTrackerFactory;
        [NotNull] private readonly IVpnSessionEvents _vpnSessionEvents;


        [MethodImpl(MethodImplOptions.NoInlining)]
        public ConnectionAnalyticsTracker([NotNull] IGoogleAnalyticsParameters googleAnalyticsParameters, [NotNull] IConnectionAnalyticsParameters connectionAnalyticsParameters, [NotNull] IAnalyticsHitFactory analyticsHitFactory,
            [NotNull] IServiceConfigurationDiscoverer<GoogleAnalyticsSettings> settingsDiscoverer, [NotNull] IPropertyTrackerFactory propertyTrackerFactory, [NotNull] IProductInstance productInstance, [NotNull] IVpnSessionEvents vpnSessionEvents)
        {
            _executionQueue = new ExclusiveAsyncExecutionQueue();
            _propertyTrackerLock = new object();
            _trackingIdLock = new object();

            _googleAnalyticsParameters = googleAnalyticsParameters ?? throw new ArgumentNullException(nameof(googleAnalyticsParameters));
            _connectionAnalyticsParameters = connectionAnalyticsParameters ?? throw new ArgumentNullException(nameof(connectionAnalyticsParameters));
            _analyticsHitFactory = analyticsHitFactory ?? throw new ArgumentNullException(nameof(analyticsHitFactory));
            _settingsDiscoverer = settingsDiscoverer ?? throw new ArgumentNullException(nameof(settingsDiscoverer));
            _propertyTrackerFactory = propertyTrackerFactory ?? throw new ArgumentNullException(nameof(propertyTrackerFactory));
            productInstance = productInstance ?? throw new ArgumentNullException(nameof(productInstance));
            _vpnSessionEvents = vpnSessionEvents ?? throw new ArgumentNullException(nameof(vpnSessionEvents));


            // Hits can be tracked right away with a tracker built from the full configured
            // parameters, before any discovered settings arrive.
            PropertyTracker = propertyTrackerFactory.Create(googleAnalyticsParameters);

            _trackingId = googleAnalyticsParameters.TrackingId;

            // The handler is subscribed before the first query starts, so a change announced while
            // that query runs still reaches ApplyTrackingId.
            SettingsDiscoverer.ConfigurationChanged += HandleGoogleAnalyticsSettingsUpdated;
            // The query runs on the thread pool and its task is not awaited, so a failure there
            // does not surface in the constructor.
            Task.Run(UpdateSettings);
        }


        private IGoogleAnalyticsParameters GoogleAnalyticsParameters
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get => _googleAnalyticsParameters;
        }

        private IConnectionAnalyticsParameters ConnectionAnalyticsParameters
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get => _connectionAnalyticsParameters;
        }

        private IAnalyticsHitFactory AnalyticsHitFactory
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get => _analyticsHitFactory;
        }

        private IServiceConfigurationDiscoverer<GoogleAnalyticsSettings> SettingsDiscoverer
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get => _settingsDiscoverer;
        }

        private IPropertyTrackerFactory PropertyTrackerFactory
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get => _propertyTrackerFactory;
        }

        private IVpnSessionEvents VpnSessionEvents
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get => _vpnSessionEvents;
        }


        /// <summary>
        /// Reads and writes share one lock, so Track gets either the old tracker or the new one,
        /// never a partly published value.
        /// </summary>
        private IPropertyTracker PropertyTracker
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                lock (_propertyTrackerLock) return _propertyTracker;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                lock (_propertyTrackerLock)
                {
                    // Assigning the reference already held is a no-op.
                    if (ReferenceEquals(_propertyTracker, value)) return;
                    
                    _propertyTracker = value;
                }
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Initialize()
        {
            // Settings are queried again here, in addition to the query started by the
            // constructor; ApplyTrackingId ignores the result if the id has not changed.
            Task.Run(UpdateSettings);

            VpnSessionEvents.SessionStarted += HandleSessionStarted;
            VpnSessionEvents.SessionEnded += HandleSessionRemoved;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            VpnSessionEvents.SessionStarted -= HandleSessionStarted;
            VpnSessionEvents.SessionEnded -= HandleSessionRemoved;

            SettingsDiscoverer.ConfigurationChanged -= HandleGoogleAnalyticsSettingsUpdated;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleSessionStarted([CanBeNull] object sender, [NotNull] ValueEventArgs<IVpnConnectionInfo> args) => _executionQueue.Schedule<IVpnConnectionInfo>(TrackConnectionStartedAsync, args.Value);
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleSessionRemoved([CanBeNull] object sender, [NotNull] ValueEventArgs<IVpnConnectionInfo> args) => _executionQueue.Schedule<IVpnConnectionInfo>(TrackConnectionEndedAsync, args.Value);


        [CanBeNull]
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task Track([NotNull] HitBuilder builder)
        {
            // The tracker is read once per hit, so swapping in a new tracker does not affect a hit
            // that is already being sent.
            await PropertyTracker.Track(builder).ConfigureAwait(false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task UpdateSettings()
        {
            var x = await SettingsDiscoverer.QueryConfigurationAsync().ConfigureAwait(false);

            // The discovered id may be null or blank, and ApplyTrackingId then falls back to the
            // configured id.
            ApplyTrackingId(x.TrackingId);
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleGoogleAnalyticsSettingsUpdated([CanBeNull] object sender, [NotNull] ValueEventArgs<GoogleAnalyticsSettings> args)
        {
            Logger.Info(CultureInfo.InvariantCulture, "Received new Google Analytics configuration, application must be restarted in order to be applied soon..");

            ApplyTrackingId(args.Value.TrackingId);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ApplyTrackingId([CanBeNull] string trackingId)
        {
            string effectiveTrackingId;


            lock (_trackingIdLock)
            {
                // The comparison ignores case, so a current id of "ua-1" and a new id of "UA-1"
                // count as equal and nothing is rebuilt; two nulls also count as equal.
                if (string.Equals(trackingId, _trackingId, StringComparison.OrdinalIgnoreCase)) return;


                // A null or whitespace id selects the configured id. For example, if the current
                // id is "B" and discovery yields "", the effective id becomes the configured one
                // and a tracker is rebuilt for it.
                effectiveTrackingId = string.IsNullOrWhiteSpace(trackingId) ? GoogleAnalyticsParameters.TrackingId : trackingId;
                _trackingId = effectiveTrackingId;
            }


            // The tracker is created outside the id lock and built from only the id and the
            // identification, unlike the constructor, which builds it from the whole parameter
            // set.
            PropertyTracker = PropertyTrackerFactory.Create(effectiveTrackingId, GoogleAnalyticsParameters.Identification);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task TrackConnectionStartedAsync([NotNull] IVpnConnectionInfo connectionInfo)
        {
            // The stopwatch is restarted for each start event, so a later end event reports
            // milliseconds from this point.
            _connectionStopwatch = ValueStopwatch.StartNew();

            var sessionId = connectionInfo.SessionId;
            // Using the session id as the label lets the start hit be matched to the end hit for
            // the same session.
            var hit = AnalyticsHitFactory.Event(ConnectionAnalyticsParameters.ConnectionCategoryName, ConnectionAnalyticsParameters.ConnectionStartActionName).EventLabel(sessionId);

            await Track(hit).ConfigureAwait(false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task TrackConnectionEndedAsync([NotNull] IVpnConnectionInfo connectionInfo)
        {
            // The value is read before the statistics are fetched, so the duration covers the time
            // from the last start up to the handling of this end event.
            var duration = _connectionStopwatch.ElapsedMilliseconds;
            var statistics = connectionInfo.GetStatistics();
            var (received, transmitted) = (statistics.ReceivedBytes, statistics.TransmittedBytes);

            var sessionId = connectionInfo.SessionId;
            // The duration, received byte and transmitted byte values each go into the custom
            // metric index named by the connection parameters, and the end hit carries the same
            // session label as its start.
            var hit = AnalyticsHitFactory.Event(ConnectionAnalyticsParameters.ConnectionCategoryName, ConnectionAnalyticsParameters.ConnectionEndActionName).EventLabel(sessionId)
                .CustomMetric(ConnectionAnalyticsParameters.DurationMetricsNumber, duration)
                .CustomMetric(ConnectionAnalyticsParameters.ReceivedBandwidthMetricsNumber, received)
                .CustomMetric(ConnectionAnalyticsParameters.TransmittedBandwidthMetricsNumber, transmitted);

            await Track(hit).ConfigureAwait(false);
        }
    }
}
