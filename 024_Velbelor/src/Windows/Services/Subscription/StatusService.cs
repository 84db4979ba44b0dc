/*
 * Watches bandwidth-limit signals and the user's type, and raises StatusChanged when the user's
 * status should be re-read. The constructor attaches handlers to two bandwidth sources and to
 * user-type changes, then starts a one-time 24-hour bandwidth query on a thread-pool task. When a
 * limit is reached, a timer first fires after the reported reset time and then once a minute,
 * raising StatusChanged on each tick. Any other bandwidth result stops the timer. Switching to
 * Premium stops the timer and raises StatusChanged at once. Dispose detaches every handler and
 * disposes the timer.
 */
using Foundation.Analytics;
using Foundation.Common;
using NLog;
using System;
using System.Globalization;
using System.Threading.Tasks;
using System.Threading;
using Velbelor.Windows.Services.Subscription;
using Foundation.Vpn.BandwidthLimit;

namespace Velbelor.Windows.Services.Subscription
{
    using Foundation.Common.Rpc.Subscription;

    /// <summary>
    /// Provides access to application user's status.
    /// </summary>
    internal sealed class StatusService : IStatusService, IDisposable
    {
        #region Constructor

        static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Initializes a new instance of the <see cref="StatusService"/> class.
        /// </summary>
        public StatusService(IBandwidthEvents bandwidthEvents,
            IBandwidth24HoursService bandwidth24HoursService,
             IUserService userService)
        {
            bandwidthEventsField = bandwidthEvents.CheckArgumentNull("bandwidthEvents");
            bandwidth24HoursServiceField = bandwidth24HoursService.CheckArgumentNull("status24HoursService");
            userServiceField = userService.CheckArgumentNull("userService");

            // Both the due time and the period are Infinite, so the timer is created disarmed and
            // never fires until StartLowBandwidthTimer arms it.
            lowBandwidthTimer = new Timer(HandleHideLowBandwidthWarningTimerCallback, null, Timeout.Infinite, Timeout.Infinite);

            BandwidthEvents.BandwidthNotification += HandleBandwidthNotification;
            // Both bandwidth sources share one handler, so whichever of them reports last decides
            // whether the timer is armed.
            BandwidthEvents.BandwidthStatusChanged += HandleBandwidthStatusChanged;
            Bandwidth24HoursService.BandwidthStatusChanged += HandleBandwidthStatusChanged;
            UserService.UserTypeChanged += HandleUserTypeChanged;
            // This runs after the handlers are attached, so later events are still received while
            // the query is in flight. The task is not awaited, so the constructor returns before
            // the initial status is known; UpdateStatus catches its own errors.
            Task.Run(UpdateStatus);
        }
        #endregion

        #region Fields

        private readonly IBandwidthEvents bandwidthEventsField;
        private readonly IBandwidth24HoursService bandwidth24HoursServiceField;
        private readonly IUserService userServiceField;
        private readonly Timer lowBandwidthTimer;
        /// <summary>
        /// This is the repeat interval after the first tick. For example, with a reset time of 30
        /// minutes, StatusChanged is raised at 30, 31, 32 minutes and so on, until the timer is
        /// stopped.
        /// </summary>
        private static readonly TimeSpan LowBandwidthTimerPeriod = TimeSpan.FromMinutes(1);
        /// <summary>
        /// Records whether the timer is armed. Only HandleUserTypeChanged reads it.
        /// </summary>
        private bool isLowBandwidthTimerStarted;
        #endregion

        #region Events

        /// <summary>
        /// Occurs when user status changed.
        /// </summary>
        public event EventHandler StatusChanged;

        #endregion

        #region Members

        private IBandwidthEvents BandwidthEvents => bandwidthEventsField;
        private IBandwidth24HoursService Bandwidth24HoursService => bandwidth24HoursServiceField;
        private IUserService UserService => userServiceField;
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // These lines detach exactly the handlers attached in the constructor, so the event
            // sources no longer call into this instance after disposal.
            BandwidthEvents.BandwidthNotification -= HandleBandwidthNotification;
            BandwidthEvents.BandwidthStatusChanged -= HandleBandwidthStatusChanged;
            Bandwidth24HoursService.BandwidthStatusChanged -= HandleBandwidthStatusChanged;
            UserService.UserTypeChanged -= HandleUserTypeChanged;
            lowBandwidthTimer.Dispose();
        }
        #endregion

        #region Private Support Members
        /// <summary>
        /// Starts the low bandwidth timer.
        /// </summary>
        private void StartLowBandwidthTimer(TimeSpan timeout)
        {
			// Each call reschedules the timer from the present moment. A second LimitReached
			// result therefore replaces the earlier due time instead of adding a second timer.
			lowBandwidthTimer.Change(timeout, LowBandwidthTimerPeriod);
            isLowBandwidthTimerStarted = true;
        }

        /// <summary>
        /// Stops the low bandwidth timer.
        /// </summary>
        private void StopLowBandwidthTimer()
        {
            // Setting both values to InfiniteTimeSpan disarms the timer without disposing it, so
            // StartLowBandwidthTimer can arm it again later.
            lowBandwidthTimer.Change(Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
            isLowBandwidthTimerStarted = false;
        }

        /// <summary>
        /// Handles the low bandwidth timer event.
        /// </summary>
        private void HandleHideLowBandwidthWarningTimerCallback(object state)
        {
            // This runs on a thread-pool thread, so StatusChanged subscribers receive the event
            // there.
            StatusChanged.SafeInvoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Handles the BandwidthNotification event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ValueEventArgs{BandwidthNotificationData}"/> instance containing the event data.</param>
        private void HandleBandwidthNotification(object sender, ValueEventArgs<BandwidthNotificationData> e)
        {
            Logger.Trace(CultureInfo.InvariantCulture, Velbelor.Windows.Services.Properties.Resources.EventFromSenderFormat, Velbelor.Windows.Services.Properties.Resources.SubscriptionBandwidthNotification, Velbelor.Windows.Services.Properties.Resources.Bandwidth, e.Value);
            // Only LimitReached arms the timer, and the reset time it carries becomes the first
            // due time. Every other notification type stops the timer.
            if (e.Value.NotificationType == BandwidthNotificationType.LimitReached)
            {
                StartLowBandwidthTimer(e.Value.ResetTimeRemaining);
            }
            else
            {
                StopLowBandwidthTimer();
            }
        }

        /// <summary>
        /// Handles the BandwidthStatusChanged event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ValueEventArgs{BandwidthStatus}"/> instance containing the event data.</param>
        private void HandleBandwidthStatusChanged(object sender, ValueEventArgs<BandwidthStatus> e)
        {
            Logger.Trace(CultureInfo.InvariantCulture, Velbelor.Windows.Services.Properties.Resources.EventFromSenderFormat, Velbelor.Windows.Services.Properties.Resources.SubscriptionBandwidthStatus, Velbelor.Windows.Services.Properties.Resources.Bandwidth, e.Value);
            ProcessBandwidthStatus(e.Value);
        }

        /// <summary>
        /// Processes the bandwidth status.
        /// </summary>
        /// <param name="bandwidthStatus">The bandwidth status.</param>
        private void ProcessBandwidthStatus(BandwidthStatus bandwidthStatus)
        {
            // This applies the same rule as the notification path, but uses the IsLimitReached
            // flag. It serves both the event sources and the initial query.
            if (bandwidthStatus.IsLimitReached)
            {
                StartLowBandwidthTimer(bandwidthStatus.ResetTimeRemaining);
            }
            else
            {
                StopLowBandwidthTimer();
            }
        }

        /// <summary>
        /// Initializes the status service.
        /// </summary>
        private async Task UpdateStatus()
        {
            try
            {
				// The queried status goes through the same processing as pushed events. If the
				// query fails, the failure is only logged and the timer stays in its current
				// state.
				var bandwidthStatus = await Bandwidth24HoursService.QueryBandwidthFor24Hours();
                ProcessBandwidthStatus(bandwidthStatus);
            }
            catch (Exception e)
            {
                Logger.Error(e, CultureInfo.InvariantCulture, Velbelor.Windows.Services.Properties.Resources.SubscriptionStatusService_FailedToGetBandwidthStatus);
            }
        }

		/// <summary>
		/// Handles the UserTypeChanged event.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="ValueEventArgs{UserType}"/> instance containing the event data.</param>
		private void HandleUserTypeChanged(object sender, ValueEventArgs<UserType> e)
		{
            Logger.Trace(CultureInfo.InvariantCulture, Velbelor.Windows.Services.Properties.Resources.EventFromSenderFormat, Velbelor.Windows.Services.Properties.Resources.SubscriptionUserTypeChanged, Velbelor.Windows.Services.Properties.Resources.UserType, e.Value);
            // Only a change to Premium has any effect. Other user types leave both the timer and
            // the status unchanged.
            if (e.Value == UserType.Premium)
            {
                if (isLowBandwidthTimerStarted)
                {
                    StopLowBandwidthTimer();
                }
                // StatusChanged is raised whether or not the timer was armed.
                StatusChanged.SafeInvoke(this, EventArgs.Empty);
            }
        }


        #endregion
    }
}
