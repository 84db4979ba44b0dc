/*
 * Keeps a timer armed while the bandwidth limit is reached and raises BandwidthReset each time the
 * timer fires. Bandwidth notifications, status changes from two sources and user-type changes all
 * feed it. Status-carrying events go through ApplyStatus, which either arms the timer with the
 * remaining reset time or stops it. A status query started on the thread pool at construction sets
 * the starting state. Switching to premium stops the timer and raises BandwidthReset at once, and
 * Dispose detaches every handler and disposes the timer.
 */
namespace Velbelor.Windows.Services.Bandwidth
{
    using System;
    using System.Globalization;
    using System.Threading;
    using System.Threading.Tasks;
    using Foundation.Annotations;
    using Foundation.Common;
    using Foundation.Vpn.BandwidthLimit;
    using NLog;
    using Velbelor.Windows.Services.Subscription;

    internal sealed class BandwidthResetWatcher : IBandwidthResetWatcher, IDisposable
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Period after the first fire: once the reset time has passed, BandwidthReset keeps being
        /// raised every minute until a status or notification stops the timer.
        /// </summary>
        private static readonly TimeSpan RecheckInterval = TimeSpan.FromMinutes(1);

        /// <summary>
        /// Created disarmed, with infinite due time and period; only StartTimer arms it.
        /// </summary>
        private readonly Timer _timer;

        /// <summary>
        /// Records whether StartTimer or StopTimer ran last; only HandleUserTypeChanged reads it.
        /// </summary>
        private bool _isTimerRunning;

        public BandwidthResetWatcher(
            IBandwidthEvents bandwidthEvents,
            IBandwidth24HoursService bandwidth24HoursService,
            IUserService userService)
        {
            BandwidthEvents = Check.NotNull(bandwidthEvents, nameof(bandwidthEvents));
            Bandwidth24HoursService = Check.NotNull(bandwidth24HoursService, nameof(bandwidth24HoursService));
            UserService = Check.NotNull(userService, nameof(userService));

            // Created before the event subscriptions, so a handler that fires right away finds a
            // timer to change.
            _timer = new Timer(ResetTimerCallback, null, Timeout.Infinite, Timeout.Infinite);

            BandwidthEvents.BandwidthNotification += HandleBandwidthNotification;
            BandwidthEvents.BandwidthStatusChanged += HandleBandwidthStatusChanged;
            // Both status sources route to the same handler, so whichever reports last decides the
            // timer state.
            Bandwidth24HoursService.BandwidthStatusChanged += HandleBandwidthStatusChanged;
            UserService.UserTypeChanged += HandleUserTypeChanged;

            // Not awaited, so the constructor returns before the query completes. An event handled
            // in between can be overridden when this result is applied.
            Task.Run(async () =>
            {
                try
                {
                    var status = await Bandwidth24HoursService.QueryBandwidthFor24Hours();
                    ApplyStatus(status);
                }
                catch (Exception ex)
                {
                    // Failures are only logged; the timer stays disarmed until an event arrives.
                    Logger.Error(ex, CultureInfo.InvariantCulture, "{0}: Failed to update bandwidth status.");
                }
            });
        }

        /// <summary>
        /// Raised from the timer callback on a thread-pool thread, or synchronously on the thread
        /// that raised the user-type change.
        /// </summary>
        public event EventHandler BandwidthReset;

        private IBandwidthEvents BandwidthEvents { get; }

        private IBandwidth24HoursService Bandwidth24HoursService { get; }

        private IUserService UserService { get; }

        public void Dispose()
        {
            BandwidthEvents.BandwidthNotification -= HandleBandwidthNotification;
            BandwidthEvents.BandwidthStatusChanged -= HandleBandwidthStatusChanged;
            Bandwidth24HoursService.BandwidthStatusChanged -= HandleBandwidthStatusChanged;
            UserService.UserTypeChanged -= HandleUserTypeChanged;

            _timer.Dispose();
        }

        /// <summary>
        /// Example: an interval of 00:05:00 raises BandwidthReset after five minutes and then every
        /// RecheckInterval. Calling this again while the timer runs restarts the countdown from the
        /// new interval.
        /// </summary>
        private void StartTimer(TimeSpan interval)
        {
            _timer.Change(interval, RecheckInterval);
            _isTimerRunning = true;
        }

        private void StopTimer()
        {
            _timer.Change(Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
            _isTimerRunning = false;
        }

        /// <summary>
        /// System.Threading.Timer runs this on a thread-pool thread, so subscribers are not called
        /// on the thread that armed the timer.
        /// </summary>
        private void ResetTimerCallback(object state)
        {
            Foundation.Common.SystemExtensions.SafeInvoke(BandwidthReset, this, EventArgs.Empty);
        }

        private void HandleBandwidthNotification(object sender, ValueEventArgs<BandwidthNotificationData> e)
        {
            Logger.Trace(CultureInfo.InvariantCulture, "{0}({1} = {2})", nameof(HandleBandwidthNotification), nameof(e.Value), e.Value);

            // Any notification type other than BandwidthBlocked stops the timer, disarming a
            // pending reset.
            if (e.Value.NotificationType == BandwidthNotificationType.BandwidthBlocked)
            {
                StartTimer(e.Value.ResetTimeRemaining);
            }
            else
            {
                StopTimer();
            }
        }

        private void HandleBandwidthStatusChanged(object sender, ValueEventArgs<Foundation.Common.Rpc.Subscription.BandwidthStatus> e)
        {
            Logger.Trace(CultureInfo.InvariantCulture, "{0}({1} = {2})", nameof(HandleBandwidthStatusChanged), nameof(e.Value), e.Value);
            ApplyStatus(e.Value);
        }

        private void ApplyStatus(Foundation.Common.Rpc.Subscription.BandwidthStatus status)
        {
            if (status.IsLimitReached)
            {
                StartTimer(status.ResetTimeRemaining);
            }
            else
            {
                StopTimer();
            }
        }

        private void HandleUserTypeChanged(object sender, ValueEventArgs<UserType> e)
        {
            Logger.Trace(CultureInfo.InvariantCulture, "{0}({1} = {2})", nameof(HandleUserTypeChanged), nameof(e.Value), e.Value);

            // Other user types are ignored here, and the timer is then governed only by the
            // bandwidth events.
            if (e.Value == UserType.Premium)
            {
                // We are premium now and no need to show bandwidth overlays.
                if (_isTimerRunning)
                {
                    StopTimer();
                }

                // Raise [BandwidthReset] because what we had here before was no longer relevant, by all means.
                Foundation.Common.SystemExtensions.SafeInvoke(BandwidthReset, this, EventArgs.Empty);
            }
        }
    }
}
