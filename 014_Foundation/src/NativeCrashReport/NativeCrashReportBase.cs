using System;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.ServiceDiscovery;
using Foundation.Vpn.ServiceDiscovery;
using Foundation.Vpn.ServiceDiscovery.NativeCrashReport;
using NLog;

namespace Foundation.NativeCrashReport
{
    /// <summary>
    /// Base for crash report trackers: settings start at defaults, are replaced by a discovery
    /// query on Start, then follow change events until Dispose.
    /// </summary>
    internal abstract class NativeCrashReportBase : IDisposable
    {
        static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Replaced whole by Start and by change events, never mutated in place, so readers always
        /// see one consistent settings object.
        /// </summary>
        NativeCrashReportSettings fdnSettings;
        /// <summary>
        /// Measures time since construction or the last refresh query; it is a value type, so it is
        /// reassigned rather than restarted.
        /// </summary>
        ValueStopwatch fdnSettingsStopwatch;
        readonly Foundation.Vpn.ServiceDiscovery.IServiceConfigurationDiscoverer<NativeCrashReportSettings> fdnSettingsDiscoverer;

        protected NativeCrashReportBase(Foundation.Vpn.ServiceDiscovery.IServiceConfigurationDiscoverer<NativeCrashReportSettings> settingsDiscoverer)
        {
            fdnSettingsDiscoverer = Check.NotNull(settingsDiscoverer, nameof(settingsDiscoverer));
            // Defaults keep Settings and SettingsRefreshPeriod usable before Start has queried the
            // discoverer.
            fdnSettings = Foundation.Vpn.ServiceDiscovery.NativeCrashReport.NativeCrashReportSettings.GetDefault();
            fdnSettingsStopwatch = ValueStopwatch.StartNew();
        }

        /// <summary>Actual settings.</summary>
        protected NativeCrashReportSettings Settings => fdnSettings;
        /// <summary>Settings discoverer.</summary>
        Foundation.Vpn.ServiceDiscovery.IServiceConfigurationDiscoverer<NativeCrashReportSettings> SettingsDiscoverer => fdnSettingsDiscoverer;
        /// <summary>How long to wait (at least) before the next configuration update.</summary>
        TimeSpan SettingsRefreshPeriod => TimeSpan.FromSeconds(Settings.SettingsRefreshSeconds);

        /// <summary>Starts the tracker.</summary>
        public async Task Start()
        {
            // Query settings from the Service Discovery.
            fdnSettings = await SettingsDiscoverer.QueryConfigurationAsync();
            // Setup to auto-update.
            SettingsDiscoverer.ConfigurationChanged += HandleConfigurationChanged;
            // Optional post-step.
            HandleSettingsUpdated();

            // Here we go!
            StartCore();
        }

        /// <summary>Actual implementation of <see cref="Start"/>.</summary>
        protected abstract void StartCore();

        /// <summary>
        /// Raised by the discoverer, possibly on another thread; the swap is atomic so concurrent
        /// readers get either the old or the new object.
        /// </summary>
        void HandleConfigurationChanged(object sender, ValueEventArgs<NativeCrashReportSettings> e)
        {
            System.Threading.Interlocked.Exchange(ref fdnSettings, e.Value);
            // Log that.
            Logger.Trace("Configuration updated. Refresh period now at {0}.", SettingsRefreshPeriod);
            // Optional post-step.
            HandleSettingsUpdated();
        }

        /// <summary>Optional processing once settings are updated.</summary>
        protected abstract void HandleSettingsUpdated();

        /// <summary>Stops updating.</summary>
        public void Dispose()
        {
            // Unsubscribing first stops change events from reaching a tracker that DisposeCore is
            // tearing down.
            SettingsDiscoverer.ConfigurationChanged -= HandleConfigurationChanged;
            DisposeCore();
        }

        /// <summary>Actual implementation of <see cref="Dispose"/>.</summary>
        protected abstract void DisposeCore();

        /// <summary>Refreshes settings if elapsed more than configured refresh period.</summary>
        protected async Task TryToRefreshSettings()
        {
            // A refresh period of zero lets every call past the check, so each call queries again.
            if (fdnSettingsStopwatch.Elapsed <= SettingsRefreshPeriod)
                return;

            // Once more.
            fdnSettingsStopwatch = ValueStopwatch.StartNew();

            // The result is not stored here; new settings arrive through ConfigurationChanged.
            await SettingsDiscoverer.QueryConfigurationAsync();
        }

    }
}
