/*
 * Holds the current native crash report settings, starting from defaults, and keeps them in step
 * with a service discovery observable. Initialize starts a background task that waits for the
 * first value, subscribes for later ones, and raises SettingsChanged for each value it applies.
 * RefreshAsync asks the observable for its next value only after the refresh period, read from the
 * current settings, has elapsed. Dispose ends the subscription.
 */
using System;
using System.Threading;
using Foundation.Composition;
using Foundation.Vpn.ServiceDiscovery.NativeCrashReport;
using Foundation.Vpn.ServiceDiscovery;
using System.Threading.Tasks;
using Foundation.Common;
using Foundation.Annotations;
using System.Diagnostics;
using NLog;
using System.Globalization;
using Foundation.Common.Reactive;

namespace Foundation.NativeCrashReport
{
	internal sealed class NativeCrashReportSettingsService : IInitializable, IDisposable, INativeCrashReportSettingsService
	{
		static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

		readonly IServiceConfigurationDiscoverer<NativeCrashReportSettings> SettingsDiscoverer;
		readonly DisposableBag Subscriptions;
		ValueStopwatch Stopwatch;
		NativeCrashReportSettings CurrentSettings;

		public NativeCrashReportSettingsService(IServiceConfigurationDiscoverer<NativeCrashReportSettings> settingsDiscoverer)
		{
			SettingsDiscoverer = Check.NotNull(settingsDiscoverer, nameof(settingsDiscoverer));
			Subscriptions = new DisposableBag();
			CurrentSettings = NativeCrashReportSettings.GetDefault();
			Stopwatch = ValueStopwatch.StartNew();
		}

		public NativeCrashReportSettings Settings => CurrentSettings;

		/// <summary>
		/// The period comes from whichever settings are current, so a new value changes the
		/// interval for the next expiry check.
		/// </summary>
		TimeSpan SettingsRefreshPeriod => TimeSpan.FromSeconds(Settings.SettingsRefreshSeconds);

		/// <summary>
		/// Reading this restarts the stopwatch when it returns true, so it is true at most once per
		/// period; with 60 seconds, a check at 61 s gives true and one at 62 s gives false.
		/// </summary>
		bool IsSettingExpired
		{
			get
			{
				if (!(Stopwatch.Elapsed > SettingsRefreshPeriod))
					return false;

				Stopwatch = ValueStopwatch.StartNew();
				return true;
			}
		}

		async Task InitializeAsync()
		{
			var observable = SettingsDiscoverer.GetObservable();
			var initialSettings = await observable.GetNextAsync().ConfigureAwait(false);
			Subscriptions.Add(observable.Subscribe(UpdateSettings));
			CurrentSettings = initialSettings;
			OnSettingsUpdated(initialSettings);
		}

		/// <summary>
		/// The task is not awaited, so Settings stays at the defaults until the first value
		/// arrives.
		/// </summary>
		public void Initialize() => Task.Run(InitializeAsync);

		public void Dispose()
		{
			Subscriptions.Dispose();
		}

		void UpdateSettings(NativeCrashReportSettings config)
		{
			// Swaps the reference atomically, so readers of Settings see either the old or the new
			// object.
			Interlocked.Exchange(ref CurrentSettings, config);
			Logger.Trace(nameof(SettingsRefreshPeriod), SettingsRefreshPeriod);
			OnSettingsUpdated(config);
		}

		void OnSettingsUpdated(NativeCrashReportSettings settings)
		{
			Logger.Trace("{0}: Settings:\r\n{1}", nameof(OnSettingsUpdated), settings);
			SettingsChanged.SafeEmit(this, settings);
		}

		public event EventHandler<ValueEventArgs<NativeCrashReportSettings>> SettingsChanged;

		public async Task RefreshAsync()
		{
			Logger.Trace(CultureInfo.InvariantCulture, "", "Refreshing configurations");
			if (IsSettingExpired)
				await SettingsDiscoverer.GetObservable().GetNextAsync();
		}
	}
}
