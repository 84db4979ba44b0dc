/*
 * Sends screen-view hits to Google Analytics through a property tracker that is replaced whenever
 * the tracking ID changes. The constructor builds a first tracker from the injected parameters,
 * subscribes to configuration changes and starts a background settings query; both the event and
 * the query feed UpdateTrackingId. ScreenView builds a hit with the hit factory and passes it to
 * whichever tracker is current at that moment. Separate locks guard the tracker reference and the
 * tracking ID. Dispose only removes the configuration-change subscription.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Foundation.Analytics.GA;
using Foundation.Analytics.GA.Builder;
using Foundation.Analytics.GA.Parameters;
using Foundation.Common;
using Foundation.Vpn.ServiceDiscovery;
using Foundation.Vpn.ServiceDiscovery.GoogleAnalytics;
using NLog;
using ILogger = NLog.ILogger;

namespace Velbelor.Windows.Services.Analytics
{
    internal sealed class GoogleAnalyticsService : Velbelor.Windows.Services.Analytics.IAnalyticsService, IDisposable
    {
        #region Private static fields

        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        #endregion


        #region Private readonly fields

        private readonly object _propertyTrackerLock;
        private readonly object _trackingIdLock;
        /// <summary>
        /// Current tracker, read and replaced only through PropertyTracker so that both go through
        /// _propertyTrackerLock.
        /// </summary>
        private IPropertyTracker _propertyTracker;
        /// <summary>
        /// Last tracking ID applied, guarded by _trackingIdLock and compared case-insensitively in
        /// UpdateTrackingId.
        /// </summary>
        private string _trackingId;

        #endregion


        #region Properties

        private readonly IAnalyticsHitFactory _analyticsHitFactory;

        private IAnalyticsHitFactory AnalyticsHitFactory
        {
            get
            {
                return _analyticsHitFactory;
            }
        }

        private readonly IPropertyTrackerFactory _propertyTrackerFactory;

        private IPropertyTrackerFactory PropertyTrackerFactory
        {
            get
            {
                return _propertyTrackerFactory;
            }
        }

        private readonly IGoogleAnalyticsParameters _googleAnalyticsParameters;

        private IGoogleAnalyticsParameters GoogleAnalyticsParameters
        {
            get
            {
                return _googleAnalyticsParameters;
            }
        }

        private readonly IServiceConfigurationDiscoverer<GoogleAnalyticsSettings> _settingsDiscoverer;

        private IServiceConfigurationDiscoverer<GoogleAnalyticsSettings> SettingsDiscoverer
        {
            get
            {
                return _settingsDiscoverer;
            }
        }

        private IPropertyTracker PropertyTracker
        {
            get
            {
                // Locking the read pairs with the setter, which can run on the background query
                // task or the change handler while hits are being sent.
                lock (_propertyTrackerLock)
                {
                    return _propertyTracker;
                }
            }

            set
            {
                lock (_propertyTrackerLock)
                {
                    if (ReferenceEquals(_propertyTracker, value))
                    {
                        return;
                    }

                    _propertyTracker = value;
                }
            }
        }

        #endregion


        #region Constructor

        public GoogleAnalyticsService(IGoogleAnalyticsParameters parameters, IPropertyTrackerFactory propertyTrackerFactory,
            IAnalyticsHitFactory analyticsHitFactory, IServiceConfigurationDiscoverer<GoogleAnalyticsSettings> settingsDiscoverer)
        {
            _propertyTrackerLock = new object();
            _trackingIdLock = new object();

            _googleAnalyticsParameters = parameters.FailIfNull(nameof(IGoogleAnalyticsParameters));
            _propertyTrackerFactory = propertyTrackerFactory.FailIfNull(nameof(IPropertyTrackerFactory));
            _analyticsHitFactory = analyticsHitFactory.FailIfNull(nameof(IAnalyticsHitFactory));
            _settingsDiscoverer = settingsDiscoverer.FailIfNull("IServiceConfigurationDiscoverer");

            // A tracker exists before discovery finishes, so hits sent right after construction
            // are still tracked with the parameters' ID.
            PropertyTracker = propertyTrackerFactory.Create(parameters);
            _trackingId = parameters.TrackingId;
            // Subscribing before the query starts means a change raised while the query is running
            // still reaches UpdateTrackingId.
            SettingsDiscoverer.ConfigurationChanged += HandleConfigurationChanged;

            // Runs without being awaited, and any exception is swallowed, so if discovery fails
            // the tracker built from the parameters stays in use.
            Task.Run(async () =>
            {
                try
                {
                    var settings = await settingsDiscoverer.QueryConfigurationAsync().ConfigureAwait(false);

                    UpdateTrackingId(settings.TrackingId);
                }
                catch (Exception)
                {
                    // ignored
                }
            });
        }

        #endregion


        #region Interface implementations

        /// <summary>
        /// Being async void, callers cannot await it, and failures from building or tracking the
        /// hit are only logged at Trace level, never rethrown.
        /// </summary>
        public async void ScreenView(string screenName)
        {
            Logger.Trace(CultureInfo.InvariantCulture, "GA: {0}. {1}: {2}", "ScreenView", "ScreenName", screenName);

            try
            {
                var hit = AnalyticsHitFactory.ScreenView(screenName);
                await TrackAsync(hit).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Logger.Trace(ex, "{0}: Fail! Parameters: {1}", new object[] { "ScreenView", screenName });
            }
        }


        public void Dispose()
        {
            SettingsDiscoverer.ConfigurationChanged -= HandleConfigurationChanged;
        }

        #endregion


        #region Private methods

        private async Task TrackAsync(HitBuilder builder)
        {
            // PropertyTracker is read once here, so if the tracker is replaced during the call,
            // this hit still goes to the previous one.
            await PropertyTracker.Track(builder).ConfigureAwait(false);
        }

        private void HandleConfigurationChanged(object sender, ValueEventArgs<GoogleAnalyticsSettings> args)
        {
            args.FailIfNull(nameof(args));

            Logger.Info(CultureInfo.InvariantCulture,
                "Analytics settings changed. {0}.", "TrackingID");
            UpdateTrackingId(args.Value.TrackingId);
        }

        private void UpdateTrackingId(string newTrackingId)
        {
            string trackingID;

            lock (_trackingIdLock)
            {
                // An ID that differs only by letter case, or null matching a null current value,
                // returns early and keeps the existing tracker.
                if (string.Equals(newTrackingId, _trackingId, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }

                // A null or blank ID falls back to the parameters' default. If the default is
                // already the current ID, a new tracker is still built, because the comparison
                // above used the blank value.
                trackingID = string.IsNullOrWhiteSpace(newTrackingId) ? GoogleAnalyticsParameters.TrackingId : newTrackingId;
                _trackingId = trackingID;
            }

            // The new tracker is built outside _trackingIdLock from the resolved ID plus the
            // parameters' identification, then swapped in through the locked setter.
            PropertyTracker = PropertyTrackerFactory.Create(trackingID, GoogleAnalyticsParameters.Identification);
        }

        #endregion
    }
}
