/*
 * Tracks daily consumed traffic and the traffic limit, both persisted as secure valuables in the
 * child container opened under "BW". A full refresh from the 24-hour bandwidth query runs in the
 * background at construction, on every user type change and on each daily reset. Between
 * refreshes, progress and block notifications adjust only Consumed. Each property setter compares
 * and writes under its own lock. It raises its change event only after releasing that lock, and
 * only when the value changed.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Common.Rpc.Subscription;
using Foundation.Common.Security;
using Foundation.Vpn.BandwidthLimit;
using NLog;
using Velbelor.Windows.Services.Subscription;
// ReSharper disable NotNullMemberIsNotInitialized

namespace Velbelor.Windows.Services.Bandwidth
{
	internal sealed class SdkDailyBandwidthService : IDailyBandwidthService, IDisposable
	{
		private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();


		/// <summary>
		/// 500 × 1024 × 1024 = 524,288,000 bytes. Used as the stored default and again after a
		/// failed query.
		/// </summary>
		private const long DefaultLimit = 500 * 1024 * 1024;
		private const string BandwidthKey = "BW";
		private const string ConsumedKey = "Consumed";
		private const string TrafficLimitKey = "TrafficLimit";

		// We create private fields for standard multithreading protection.
		// Although data container is multithread safe,
		// non-atomic read and write can be implemented with controlled thread interleaving.
		private readonly Valuable<long> _consumedValuable;
		private readonly Valuable<long> _trafficLimitValuable;
		private readonly object _consumedLocker = new object();
		private readonly object _trafficLimitLocker = new object();


		public SdkDailyBandwidthService(
			IDataContainer dataContainer,
			IBandwidth24HoursService bandwidth24HoursService,
			IBandwidthEvents bandwidthEvents,
			IUserService userService,
			IBandwidthResetWatcher bandwidthResetWatcher)
		{
			Check.NotNull(dataContainer, nameof(dataContainer));

			Bandwidth24HoursService = Check.NotNull(bandwidth24HoursService, nameof(bandwidth24HoursService));
			BandwidthEvents = Check.NotNull(bandwidthEvents, nameof(bandwidthEvents));
			UserService = Check.NotNull(userService, nameof(userService));
			BandwidthResetWatcher = Check.NotNull(bandwidthResetWatcher, nameof(bandwidthResetWatcher));

			var openedContainer = dataContainer.Open(BandwidthKey);
			_consumedValuable = openedContainer.CreateSecureValuable(ObjectProtector.DeriveSecureString(ConsumedKey, 16), 0L);
			_trafficLimitValuable = openedContainer.CreateSecureValuable(ObjectProtector.DeriveSecureString(TrafficLimitKey, 16), DefaultLimit);

			BandwidthEvents.BandwidthNotification += HandleBandwidthNotification;
			UserService.UserTypeChanged += HandleUserTypeChanged;
			BandwidthResetWatcher.BandwidthReset += HandleBandwidthReset;
			Task.Run(UpdateBandwidthStatus);
		}


		private IBandwidth24HoursService Bandwidth24HoursService { get; }
		private IBandwidthEvents BandwidthEvents { get; }
		private IUserService UserService { get; }
		private IBandwidthResetWatcher BandwidthResetWatcher { get; }

		public long Consumed
		{
			get
			{
				lock (_consumedLocker)
				{
					return _consumedValuable.Value;
				}
			}
			private set
			{
				lock (_consumedLocker)
				{
					if (_consumedValuable.Value == value)
					{
						return;
					}
					_consumedValuable.Value = value;
				}

				// Raised outside the lock so handlers run without holding it. The emitted value is
				// the one this call wrote.
				ConsumedChanged.SafeEmit(this, value);
			}
		}

		public long TrafficLimit
		{
			get
			{
				lock (_trafficLimitLocker)
				{
					return _trafficLimitValuable.Value;
				}
			}
			// Unlike the interface, this class lets any holder set the limit, under the same
			// compare-then-emit rule as Consumed.
			set
			{
				lock (_trafficLimitLocker)
				{
					if (_trafficLimitValuable.Value == value)
					{
						return;
					}
					_trafficLimitValuable.Value = value;
				}
				TrafficLimitChanged.SafeEmit(this, value);
			}
		}

		public event ValueEventHandler<long> ConsumedChanged;
		public event ValueEventHandler<long> TrafficLimitChanged;

		public void Dispose()
		{
			BandwidthEvents.BandwidthNotification -= HandleBandwidthNotification;
			UserService.UserTypeChanged -= HandleUserTypeChanged;
			BandwidthResetWatcher.BandwidthReset -= HandleBandwidthReset;
		}

		private async Task UpdateBandwidthStatus()
		{
			try
			{
				var userStatus = await Bandwidth24HoursService.QueryBandwidthFor24Hours();
				// Consumed is assigned before TrafficLimit, so ConsumedChanged fires first when
				// both change.
				Consumed = userStatus.Consumed;
				TrafficLimit = userStatus.Limit;
			}
			catch (Exception e)
			{
				Logger.Error(e, CultureInfo.InvariantCulture, "{0}: Failed to initialize BW status.", nameof(UpdateBandwidthStatus));

				// On failure the limit falls back to DefaultLimit, while Consumed keeps its last
				// stored value.
				TrafficLimit = DefaultLimit;
			}
		}

		private void HandleBandwidthNotification(object sender, ValueEventArgs<BandwidthNotificationData> e)
		{
			Logger.Trace(CultureInfo.InvariantCulture, "{0}({1} = {2})", nameof(HandleBandwidthNotification), nameof(e.Value), e.Value);

			if (e.Value.NotificationType == BandwidthNotificationType.BandwidthProgress)
			{
				// The reported traffic replaces the stored value; it is not added to it.
				Consumed = e.Value.Traffic;
			}
			else if (e.Value.NotificationType == BandwidthNotificationType.BandwidthBlocked)
			{
				// When blocked, consumption is set equal to the reported limit, for example
				// 524,288,000 for a 500 MiB cap. Other notification types change nothing.
				Consumed = e.Value.Limit;
			}
		}

		private async void HandleUserTypeChanged(object sender, ValueEventArgs<UserType> e)
		{
			Logger.Trace(CultureInfo.InvariantCulture, "{0}({1} = {2})", nameof(HandleUserTypeChanged), nameof(e.Value), e.Value);
			// A user type change in either direction triggers a full re-query of consumption and
			// limit.
			await UpdateBandwidthStatus();
		}

		private async void HandleBandwidthReset(object sender, EventArgs e)
		{
			Logger.Trace("HandleBandwidthReset");
			await UpdateBandwidthStatus();
		}
	}
}
