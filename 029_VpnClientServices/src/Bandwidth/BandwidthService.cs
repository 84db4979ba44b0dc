/*
 * Keeps a persisted BandwidthLimitState for the user from two inputs. One is push notifications
 * from IBandwidthEvents. The other is a 24-hour usage query run at construction and on every daily
 * reset. The state lives in a secure valuable inside the child container opened under "BW", with
 * Limited as its default. Each path forces Unlimited for premium users before looking at usage.
 * The private setter writes and raises BandwidthLimitStateChanged only when the value really
 * changes, so repeated inputs with the same outcome stay silent.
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

namespace Velbelor.Windows.Services.Bandwidth
{
	/// <summary>
	/// Handles reading bandwidth limit state from UAPI and BandwidthNotifications from the vpn client.
	/// </summary>
	internal sealed class BandwidthService : IBandwidthService, IDisposable
	{
		private const string BandwidthKey = "BW";
		private const string BandwidthLimitStateKey = "BandwidthLimitState";
		private readonly Valuable<BandwidthLimitState> _bandwidthLimitStateValuable;

		public BandwidthService(
			IDataContainer dataContainer,
			IUserService userService,
			IBandwidthEvents bandwidthEvents,
			IBandwidth24HoursService bandwidth24HoursService,
			IBandwidthResetWatcher bandwidthResetWatcher)
		{
			Check.NotNull(dataContainer, nameof(dataContainer));
			UserService = Check.NotNull(userService, nameof(userService));
			BandwidthEvents = Check.NotNull(bandwidthEvents, nameof(bandwidthEvents));
			Bandwidth24HoursService = Check.NotNull(bandwidth24HoursService, nameof(bandwidth24HoursService));
			BandwidthResetWatcher = Check.NotNull(bandwidthResetWatcher, nameof(bandwidthResetWatcher));

			var bandwidthDataContainer = dataContainer.Open(BandwidthKey);
			_bandwidthLimitStateValuable = bandwidthDataContainer.CreateSecureValuable(
				ObjectProtector.DeriveSecureString(BandwidthLimitStateKey, 16),
				BandwidthLimitState.Limited);

			BandwidthEvents.BandwidthNotification += HandleBandwidthNotification;
			BandwidthResetWatcher.BandwidthReset += HandleBandwidthReset;
			// Not awaited, so the first query runs in the background and BandwidthLimitState
			// returns the stored value until it completes.
			Task.Run(UpdateBandwidthStatus);
		}

		private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

		private IUserService UserService { get; }
		private IBandwidth24HoursService Bandwidth24HoursService { get; }
		private IBandwidthEvents BandwidthEvents { get; }
		private IBandwidthResetWatcher BandwidthResetWatcher { get; }

		public BandwidthLimitState BandwidthLimitState
		{
			get { return _bandwidthLimitStateValuable.Value; }
			private set
			{
				// Comparing first keeps the store from being rewritten and listeners from being
				// notified when nothing changed.
				if (_bandwidthLimitStateValuable.Value == value)
				{
					return;
				}

				_bandwidthLimitStateValuable.Value = value;
				BandwidthLimitStateChanged.SafeEmit(this, value);
			}
		}

		/// <summary>
		/// Emits when bandwidth limit state has changed.
		/// </summary>
		public event ValueEventHandler<BandwidthLimitState> BandwidthLimitStateChanged;

		public void Dispose()
		{
			BandwidthEvents.BandwidthNotification -= HandleBandwidthNotification;
			BandwidthResetWatcher.BandwidthReset -= HandleBandwidthReset;
		}

		/// <summary>
		/// Invoked when <see cref="BandwidthNotification" /> event is raised.
		/// </summary>
		/// <param name="sender">The instance that emitted the event.</param>
		/// <param name="e">A <see cref="BandwidthNotificationData" /> containing data about the event.</param>
		private void HandleBandwidthNotification(object sender, ValueEventArgs<BandwidthNotificationData> e)
		{
			Logger.Trace(CultureInfo.InvariantCulture, "{0}({1} = {2})", nameof(HandleBandwidthNotification), nameof(e.Value), e.Value);

			// For premium users the notification contents are ignored and the state is pinned to
			// Unlimited.
			if (UserService.UserType == UserType.Premium)
			{
				Logger.Trace(CultureInfo.InvariantCulture, "{0}: Don't handle bandwidth notification because user is premium.", nameof(HandleBandwidthNotification));
				BandwidthLimitState = BandwidthLimitState.Unlimited;
				return;
			}

			var notification = e.Value;
			// Notification types not listed here, such as BandwidthProgress, fall through the
			// switch and leave the state as it is.
			switch (notification.NotificationType)
			{
				case BandwidthNotificationType.Bandwidth:
				{
					// Currently 50% and 80% notifications are sent to the client. The notification does not specify 
					// which of them was reached, but the used amount of data can be taken as a clue.
					if (notification.Usage == 50)
					{
						BandwidthLimitState = BandwidthLimitState.Reached50Limit;
					}
					else if (notification.Usage == 80)
					{
						BandwidthLimitState = BandwidthLimitState.Reached80Limit;
					}
					else
					{
						// Any other usage value leaves the state unchanged; only the log entry
						// records it.
						Logger.Error(CultureInfo.InvariantCulture, "{0}: Unexpected bandwidth usage value '{1}' for notification type '{2}'.",
							nameof(HandleBandwidthNotification), notification.Usage, notification.NotificationType);
					}
					break;
				}
				case BandwidthNotificationType.BandwidthBlocked:
				{
					// A block maps straight to the full limit, whatever usage the notification
					// reports.
					BandwidthLimitState = BandwidthLimitState.Reached100Limit;
					break;
				}
				case BandwidthNotificationType.BandwidthAvailable:
				{
					BandwidthLimitState = UserService.UserType == UserType.Premium ? BandwidthLimitState.Unlimited : BandwidthLimitState.Limited;
					break;
				}
			}
		}

		/// <summary>
		/// Invoked when <see cref="BandwidthResetWatcher" /> <see cref="IBandwidthResetWatcher.BandwidthReset" /> is raised.
		/// </summary>
		/// <param name="sender">The instance that emitted the event.</param>
		/// <param name="e">A <see cref="EventArgs" /> containing data about the event.</param>
		private async void HandleBandwidthReset(object sender, EventArgs e)
		{
			Logger.Trace("HandleBandwidthReset");
			// Re-queries usage after a daily reset, so the state can drop back, for example to
			// Limited, without waiting for a notification.
			await UpdateBandwidthStatus();
		}

		private void ApplyBandwidthStatus(BandwidthStatus status)
		{
			if (UserService.UserType == UserType.Premium)
			{
				BandwidthLimitState = BandwidthLimitState.Unlimited;
			}
			else if(status.IsLimitReached)
			{
				BandwidthLimitState = BandwidthLimitState.Reached100Limit;
			}
			else
			{
				// The cast makes the division floating point. For example, 300 of 500 gives 0.6,
				// which maps to Reached50Limit, and 450 of 500 gives 0.9, which maps to
				// Reached80Limit.
				var percentageUsed = (double)status.Consumed / status.Limit;

				if (percentageUsed < 0.5)
				{
					BandwidthLimitState = BandwidthLimitState.Limited;
				}
				else if (percentageUsed < 0.8)
				{
					BandwidthLimitState = BandwidthLimitState.Reached50Limit;
				}
				else if (percentageUsed < 1)
				{
					BandwidthLimitState = BandwidthLimitState.Reached80Limit;
				}
				else
				{
					// Reached when usage is at least the limit. It is also reached when a zero
					// limit makes the ratio infinite or NaN, since NaN fails every comparison
					// above.
					BandwidthLimitState = BandwidthLimitState.Reached100Limit;
				}
			}
		}

		private async Task UpdateBandwidthStatus()
		{
			// Premium users short-circuit here without calling the 24-hour service.
			if (UserService.UserType == UserType.Premium)
			{
				BandwidthLimitState = BandwidthLimitState.Unlimited;
				return;
			}

			try
			{
				var bandwidthData = await Bandwidth24HoursService.QueryBandwidthFor24Hours();
				ApplyBandwidthStatus(bandwidthData);
			}
			catch (Exception e)
			{
				// A failed query is only logged, and the previously stored state stays in effect.
				Logger.Error(e, "{0}: Failed to update bandwidth status!", nameof(UpdateBandwidthStatus));
			}
		}
	}
}
