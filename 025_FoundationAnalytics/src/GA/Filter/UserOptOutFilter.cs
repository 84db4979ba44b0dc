/*
 * Denies analytics hits while the Google Analytics settings report the feature as disabled. The
 * flag starts from the default settings. An asynchronous query started in the constructor replaces
 * it, and so does each ConfigurationChanged event, with every access going through one lock. Apply
 * checks the flag per hit, and Dispose detaches the event handler.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Foundation.Analytics.GA.Builder;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Vpn.ServiceDiscovery;
using Foundation.Vpn.ServiceDiscovery.GoogleAnalytics;
using NLog;

namespace Foundation.Analytics.GA.Filter
{
    /// <summary>
    /// Analytics hit filter that simply rejects (denies) all hits when the user
    /// explicitly opt outs of sending diagnostics data as per their preference.
    /// </summary>
    internal class UserOptOutFilter : IAnalyticsHitFilter, IDisposable
    {
        private static readonly ILogger Logger;

        /// <summary>
        /// Guards isEnabled, which is written by the background query task and the change event and
        /// read by Apply on any thread.
        /// </summary>
        private readonly object lockObj;
        private bool isEnabled;

        private readonly IServiceConfigurationDiscoverer<GoogleAnalyticsSettings> settingsDiscoverer;

        [MethodImpl(MethodImplOptions.NoInlining)]
        static UserOptOutFilter()
        {
            Logger = LogManager.GetCurrentClassLogger();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public UserOptOutFilter(IServiceConfigurationDiscoverer<GoogleAnalyticsSettings> discoverer)
        {
            lockObj = new object();

            // Seeds the flag from the default settings so Apply has a value before the
            // asynchronous query completes.
            isEnabled = GoogleAnalyticsSettings.Default.IsEnabled;

            settingsDiscoverer = discoverer.NotNull(nameof(discoverer));
            // Subscribes before the initial query starts, so updates raised during or after it
            // reach HandleSettingsUpdated.
            settingsDiscoverer.ConfigurationChanged += HandleSettingsUpdated;

            // The constructor returns without waiting for this task, so until it finishes Apply
            // uses the default value.
            Task.Run(async () =>
            {
                var settings = await discoverer.QueryConfigurationAsync().ConfigureAwait(false);

                IsEnabled = settings.IsEnabled;
            });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleSettingsUpdated(object sender, ValueEventArgs<GoogleAnalyticsSettings> evt)
        {
            evt.NotNull(nameof(evt));

            Logger.Trace(CultureInfo.InvariantCulture,
                "Handle settings updated (updated: {0}) ({1}).", nameof(UserOptOutFilter), nameof(HandleSettingsUpdated), evt.Value.IsEnabled);

            // property setter does implicit locking
            IsEnabled = evt.Value.IsEnabled;
        }

        private IServiceConfigurationDiscoverer<GoogleAnalyticsSettings> SettingsDiscoverer
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return settingsDiscoverer; }
        }

        private bool IsEnabled
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // thread-safety
                lock (lockObj) { return isEnabled; }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                lock (lockObj)
                {
                    if (isEnabled == value) { return; }

                    isEnabled = value;
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public AnalyticsHitFilterResult Apply(HitBuilder builder)
        {
            // Reads the flag once through the locked getter; when disabled, every hit gets Deny
            // whatever the builder contains.
            if (!IsEnabled)
            {
                Logger.Info(CultureInfo.InvariantCulture,
                    "Analytics hit (filter: '{0}') is explicitly disabled by the user.", nameof(UserOptOutFilter));

                return AnalyticsHitFilterResult.Deny;
            }

            // When enabled, the builder is neither read nor modified and Ignore is returned.
            return AnalyticsHitFilterResult.Ignore;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            // Detaches the handler subscribed in the constructor so later configuration changes no
            // longer reach this instance.
            SettingsDiscoverer.ConfigurationChanged -= HandleSettingsUpdated;
        }
    }
}
