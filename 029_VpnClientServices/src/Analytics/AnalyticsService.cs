/*
 * Sends screen-view hits through a property tracker whose tracking id can change while the service
 * runs. The constructor builds a first tracker from the static parameters, subscribes to
 * configuration changes and starts a background query of the discovered settings. Both the query
 * result and later change events go through SetTrackingId, which replaces the tracker when the id
 * differs. ScreenView builds a hit with the hit factory and hands it to whichever tracker Track
 * reads at that moment. Two separate locks guard the tracker reference and the tracking id, and
 * Dispose only detaches the change handler.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Foundation.Analytics.GA;
using Foundation.Analytics.GA.Builder;
using Foundation.Analytics.GA.Parameters;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Vpn.ServiceDiscovery;
using Foundation.Vpn.ServiceDiscovery.GoogleAnalytics;
using NLog;
using ScreenViewHitBuilder = Foundation.Analytics.GA.Builder.ScreenViewHitBuilder;

namespace Velbelor.Windows.Services.Analytics
{
	internal sealed class AnalyticsService : IAnalyticsService, IDisposable
	{
		private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

		#region Synchronization

		/// <summary>
		/// Synchronization object for <see cref="PropertyTracker" />.
		/// </summary>
		private readonly object _propertyTrackerLocker = new object();

		/// <summary>
		/// Synchronization object for <see cref="_trackingId" />.
		/// </summary>
		private readonly object _trackingIdLocker = new object();

		#endregion

		#region Mutable data

		/// <summary>
		/// See <see cref="PropertyTracker" />.
		/// </summary>
		private IPropertyTracker _propertyTracker;

		/// <summary>
		/// <see cref="TrackingId" />.
		/// </summary>
		private string _trackingId;
		#endregion

		public AnalyticsService(
			IGoogleAnalyticsParameters googleAnalyticsParameters,
			IPropertyTrackerFactory propertyTrackerFactory,
			IAnalyticsHitFactory analyticsHitFactory,
			IServiceConfigurationDiscoverer<GoogleAnalyticsSettings> settingsDiscoverer)
		{
			GoogleAnalyticsParameters = Check.NotNull(googleAnalyticsParameters, nameof(googleAnalyticsParameters));
			PropertyTrackerFactory = Check.NotNull(propertyTrackerFactory, nameof(propertyTrackerFactory));
			AnalyticsHitFactory = Check.NotNull(analyticsHitFactory, nameof(analyticsHitFactory));
			SettingsDiscoverer = Check.NotNull(settingsDiscoverer, nameof(settingsDiscoverer));

			// Built synchronously from the static parameters, so hits can be tracked before the
			// discovered settings arrive.
			PropertyTracker = propertyTrackerFactory.Create(googleAnalyticsParameters);
			_trackingId = googleAnalyticsParameters.TrackingId;
			// Subscribing before the query starts means a change raised while the query runs still
			// reaches SetTrackingId.
			SettingsDiscoverer.ConfigurationChanged += HandleConfigurationChanged;
			// Not awaited, so the constructor returns before the settings query finishes, and any
			// exception from it stays inside the task.
			Task.Run(async () =>
			{
				var settings = await SettingsDiscoverer.QueryConfigurationAsync().ConfigureAwait(false);
				SetTrackingId(settings.TrackingId);
			});
		}

		private IAnalyticsHitFactory AnalyticsHitFactory { get; }
		private IPropertyTrackerFactory PropertyTrackerFactory { get; }
		private IGoogleAnalyticsParameters GoogleAnalyticsParameters { get; }
		private IServiceConfigurationDiscoverer<GoogleAnalyticsSettings> SettingsDiscoverer { get; }

		#region Implementation

		private IPropertyTracker PropertyTracker
		{
			get
			{
				lock (_propertyTrackerLocker)
				{
					return _propertyTracker;
				}
			}
			set
			{
				lock (_propertyTrackerLocker)
				{
					// Assigning the same instance does nothing. The lock covers only the swap, so
					// a Track call that already read the old tracker finishes on it.
					if (ReferenceEquals(_propertyTracker, value))
					{
						return;
					}
					_propertyTracker = value;
				}
			}
		}

		public async void ScreenView(string screenName)
		{
			Logger.Trace(CultureInfo.InvariantCulture, "{0}({1} = {2})", nameof(ScreenView), nameof(screenName), screenName);
			// Exceptions are caught and logged at Trace level because an async void method has no
			// task through which a caller could observe them.
			try
			{
				var builder = AnalyticsHitFactory.ScreenView(screenName);
				await Track(builder)
					.ConfigureAwait(false);
			}
			catch (Exception e)
			{
				Logger.Trace(e, "{0}: Failed to track screen view hit for screen '{1}'.", nameof(ScreenView), screenName);
			}
		}
		
		public void Dispose()
		{
			SettingsDiscoverer.ConfigurationChanged -= HandleConfigurationChanged;
		}

		private async Task Track(HitBuilder builder)
		{
			await PropertyTracker.Track(builder).ConfigureAwait(false);
		}

		/// <summary>
		/// Invoked when <see cref="IServiceConfigurationDiscoverer{T}.ConfigurationChanged" /> event is raised.
		/// </summary>
		/// <param name="sender">The instance that emitted the event.</param>
		/// <param name="args">An <see cref="EventArgs" /> instance containing data about the event.</param>
		/// <exception cref="ArgumentNullException" />
		private void HandleConfigurationChanged(object sender, ValueEventArgs<GoogleAnalyticsSettings> args)
		{
			Check.NotNull(args, nameof(args));
			Logger.Info(CultureInfo.InvariantCulture, "{0}: Google Analytics session reporting settings updated.", nameof(HandleConfigurationChanged));
			SetTrackingId(args.Value.TrackingId);
		}

		private void SetTrackingId(string value)
		{
			string trackingId;
			lock (_trackingIdLocker)
			{
				// Ids that are equal ignoring case, such as "abc" and "ABC", count as unchanged
				// and keep the current tracker.
				if (string.Equals(value, _trackingId, StringComparison.OrdinalIgnoreCase))
				{
					return;
				}
				// A null, empty or whitespace value falls back to the tracking id from the static
				// parameters.
				trackingId = string.IsNullOrWhiteSpace(value) ? GoogleAnalyticsParameters.TrackingId : value;
				_trackingId = trackingId;
			}
			// The new tracker is created and published outside the id lock, pairing the chosen id
			// with the static identification.
			PropertyTracker = PropertyTrackerFactory.Create(trackingId, GoogleAnalyticsParameters.Identification);
		}

		#endregion
	}
}
