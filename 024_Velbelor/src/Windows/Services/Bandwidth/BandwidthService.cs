/*
 * Tracks how much of a non-premium user's bandwidth allowance has been used and exposes it as a
 * persisted BandwidthLimitState. The state is set from two sources: pushed notifications from
 * IBandwidthEvents, mapped in HandleBandwidthNotification, and a pulled 24-hour usage figure from
 * IBandwidth24HoursService, converted to a band in ApplyBandwidthStatus. The pull runs once at
 * construction and again each time BandwidthResetWatcher signals a reset. Premium users are set to
 * Unlimited on every path, and all writes go through the BandwidthLimitState setter, which stores
 * the value and raises BandwidthLimitStateChanged only on an actual change.
 */
using Velbelor.Windows.Services.Subscription;
using NLog;
using Foundation.Vpn.BandwidthLimit;
using System;
using Foundation.Common.Data;
using Foundation.Common.Security;
using System.Threading.Tasks;
using Foundation.Common;
using System.Runtime.CompilerServices;
using System.Globalization;

namespace Velbelor.Windows.Services.Bandwidth
{
    internal sealed class BandwidthService : global::Velbelor.Windows.Services.Bandwidth.IBandwidthService, IDisposable
    {
        private static readonly ILogger Logger;
        /// <summary>
        /// Persisted store for the current state; the BandwidthLimitState property reads and writes
        /// it directly, so the last state is kept in the data container between runs.
        /// </summary>
        private readonly global::Foundation.Common.Data.Valuable<global::Velbelor.Windows.Services.Bandwidth.BandwidthLimitState>
            bandwidthLimitStateValue;
        private readonly global::Velbelor.Windows.Services.Subscription.IUserService userService;
        private readonly global::Foundation.Vpn.BandwidthLimit.IBandwidth24HoursService bandwidth24HoursService;
        private readonly global::Foundation.Vpn.BandwidthLimit.IBandwidthEvents bandwidthEvents;
        private readonly BandwidthResetWatcher bandwidthResetWatcher;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public BandwidthService(
            global::Foundation.Common.Data.IDataContainer dataContainer,
            global::Velbelor.Windows.Services.Subscription.IUserService userServiceArg,
            global::Foundation.Vpn.BandwidthLimit.IBandwidthEvents bandwidthEventsArg,
            global::Foundation.Vpn.BandwidthLimit.IBandwidth24HoursService bandwidth24HoursServiceArg,
            BandwidthResetWatcher bandwidthResetWatcherArg)
        {
            // The container itself is only null-checked and not kept; the service holds just the
            // secure value created in its BandwidthLimit sub-container below.
            dataContainer.CheckArgNull("DataContainer");
            userService = userServiceArg.CheckArgNull("Subscription");
            bandwidthEvents = bandwidthEventsArg.CheckArgNull("BandwidthEvents");
            bandwidth24HoursService = bandwidth24HoursServiceArg.CheckArgNull("Bandwidth24HoursService");
            bandwidthResetWatcher = bandwidthResetWatcherArg.CheckArgNull("BandwidthResetWatcher");
            IDataContainer container = dataContainer.Open("BandwidthLimit");
            // The stored value is protected with a key derived from a fixed string, and when
            // nothing has been stored yet the state starts as Limited.
            bandwidthLimitStateValue = container.CreateSecureValuable(ObjectProtector.DeriveSecureString("SECURE_VALUE_KEY_PLACEHOLDER", 16), global::Velbelor.Windows.Services.Bandwidth.BandwidthLimitState.Limited);
            // Handlers are attached before the first query starts, so a notification or reset that
            // arrives during startup is still handled.
            BandwidthEvents.BandwidthNotification += HandleBandwidthNotification;
            BandwidthResetWatcher.AddHandler(HandleBandwidthReset);
            // The query runs on the thread pool and is not awaited, so the constructor returns
            // with the stored state and the refreshed state arrives later through
            // BandwidthLimitStateChanged.
            Task.Run(UpdateBandwidthStatus);
        }

        /// <summary>
        /// Raised on the thread that made the change; for the startup query that is a thread-pool
        /// thread.
        /// </summary>
        public event ValueEventHandler<global::Velbelor.Windows.Services.Bandwidth.BandwidthLimitState> BandwidthLimitStateChanged;

        private global::Velbelor.Windows.Services.Subscription.IUserService UserService
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return userService;
            }
        }

        private global::Foundation.Vpn.BandwidthLimit.IBandwidth24HoursService Bandwidth24HoursService
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return bandwidth24HoursService;
            }
        }

        private global::Foundation.Vpn.BandwidthLimit.IBandwidthEvents BandwidthEvents
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return bandwidthEvents;
            }
        }

        private BandwidthResetWatcher BandwidthResetWatcher
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return bandwidthResetWatcher;
            }
        }

        public global::Velbelor.Windows.Services.Bandwidth.BandwidthLimitState BandwidthLimitState
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return bandwidthLimitStateValue.Value;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set
            {
                // Assigning the current value does nothing, so repeated notifications with the
                // same state cause no store write and no event.
                if (bandwidthLimitStateValue.Value == value) return;
                bandwidthLimitStateValue.Value = value;
                BandwidthLimitStateChanged.SafeEmit(this, value);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            // Detaches both handlers attached in the constructor, so notifications and resets no
            // longer change the state after disposal.
            BandwidthEvents.BandwidthNotification -= HandleBandwidthNotification;
            BandwidthResetWatcher.RemoveHandler(HandleBandwidthReset);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleBandwidthNotification(object sender, ValueEventArgs<global::Foundation.Vpn.BandwidthLimit.BandwidthNotificationData> e)
        {
            Logger.Trace(CultureInfo.InvariantCulture, "==> {0}: {1}: {2}", nameof(HandleBandwidthNotification), "notification", e.Value);
            // Premium users are forced to Unlimited whatever the notification carries.
            if (UserService.UserType == UserType.Premium)
            {
                Logger.Trace(CultureInfo.InvariantCulture, "{0}: premium user", nameof(HandleBandwidthNotification));
                BandwidthLimitState = global::Velbelor.Windows.Services.Bandwidth.BandwidthLimitState.Unlimited;
                return;
            }

            global::Foundation.Vpn.BandwidthLimit.BandwidthNotificationData n = e.Value;
            // Notification types not listed here fall through the switch and leave the state
            // unchanged.
            switch (n.NotificationType)
            {
                case BandwidthNotificationType.LimitCondition:
                    // Only the exact usage values 50 and 80 are mapped; any other value, such as
                    // 65, is logged as an error and the state stays as it was.
                    if (n.Usage == 50)
                    {
                        BandwidthLimitState = global::Velbelor.Windows.Services.Bandwidth.BandwidthLimitState.Reached50Limit;
                        return;
                    }
                    else if (n.Usage == 80)
                    {
                        BandwidthLimitState = global::Velbelor.Windows.Services.Bandwidth.BandwidthLimitState.Reached80Limit;
                        return;
                    }
                    else
                    {
                        Logger.Error(CultureInfo.InvariantCulture, "<== {0}: unknown usage: {1} for {2}", nameof(HandleBandwidthNotification), n.Usage, n.NotificationType);
                        return;
                    }
                case BandwidthNotificationType.Limit100Condition:
                    BandwidthLimitState = global::Velbelor.Windows.Services.Bandwidth.BandwidthLimitState.Reached100Limit;
                    return;
                case BandwidthNotificationType.VpnDisconnect:
                    // After a disconnect, a guest drops back to Limited, while any other
                    // non-premium user is set to Reached80Limit.
                    BandwidthLimitState = UserService.UserType == UserType.Guest ? global::Velbelor.Windows.Services.Bandwidth.BandwidthLimitState.Limited : global::Velbelor.Windows.Services.Bandwidth.BandwidthLimitState.Reached80Limit;
                    return;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async void HandleBandwidthReset(object sender, EventArgs e)
        {
            Logger.Trace("==> {0}");
            await UpdateBandwidthStatus();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ApplyBandwidthStatus(global::Foundation.Common.Rpc.Subscription.BandwidthStatus e)
        {
            if (UserService.UserType == UserType.Premium)
            {
                BandwidthLimitState = global::Velbelor.Windows.Services.Bandwidth.BandwidthLimitState.Unlimited;
                return;
            }

            if (e.IsLimitReached)
            {
                BandwidthLimitState = global::Velbelor.Windows.Services.Bandwidth.BandwidthLimitState.Reached100Limit;
                return;
            }

            // Consumed is converted to double before dividing, so the ratio keeps its fraction.
            // With a Limit of zero, a positive Consumed gives infinity and a zero Consumed gives
            // NaN; both fail every comparison below and end in Reached100Limit.
            double ratio = (double)e.Consumed / e.Limit;
            if (ratio < 0.5)
            {
                BandwidthLimitState = global::Velbelor.Windows.Services.Bandwidth.BandwidthLimitState.Limited;
                return;
            }

            if (ratio < 0.8)
            {
                BandwidthLimitState = global::Velbelor.Windows.Services.Bandwidth.BandwidthLimitState.Reached50Limit;
                return;
            }

            if (ratio < 1.0)
            {
                BandwidthLimitState = global::Velbelor.Windows.Services.Bandwidth.BandwidthLimitState.Reached80Limit;
                return;
            }

            // Reached when the ratio is 1.0 or more, or not a number, even though IsLimitReached
            // was false.
            BandwidthLimitState = global::Velbelor.Windows.Services.Bandwidth.BandwidthLimitState.Reached100Limit;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task UpdateBandwidthStatus()
        {
            if (UserService.UserType == UserType.Premium)
            {
                BandwidthLimitState = global::Velbelor.Windows.Services.Bandwidth.BandwidthLimitState.Unlimited;
                return;
            }

            try
            {
                // Any exception from the query or from applying its result is logged and
                // swallowed, leaving the previous state in place; this keeps the unawaited start
                // in the constructor and the async void reset handler from raising unhandled
                // exceptions.
                global::Foundation.Common.Rpc.Subscription.BandwidthStatus bandwidth = await Bandwidth24HoursService.QueryBandwidthFor24Hours();
                ApplyBandwidthStatus(bandwidth);
            }
            catch (Exception e)
            {
                Logger.Error(e, nameof(UpdateBandwidthStatus) + " failed", "general");
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static BandwidthService()
        {
            // One logger named after this class, shared by all instances.
            Logger = global::NLog.LogManager.GetCurrentClassLogger();
        }
    }
}
