/*
 * Keeps a daily traffic count and traffic limit in two values opened from a data container, and
 * raises ConsumedChanged or TrafficLimitChanged when either one actually changes. The constructor
 * attaches to bandwidth notifications, user type changes and the daily reset, then starts a
 * background query of the 24-hour figures. A query sets both values, while notifications set only
 * the consumed count. Each value has its own lock, and events are raised after that lock is
 * released. Dispose detaches the three handlers.
 */
namespace Velbelor.Windows.Services.Bandwidth
{
    using System;
    using System.Globalization;
    using System.Threading.Tasks;

    using Foundation.Common;
    using Foundation.Common.Data;
    using Foundation.Common.Rpc.Subscription;
    using Foundation.Common.Security;
    using Foundation.Vpn.BandwidthLimit;

    using NLog;

    using Subscription;

    internal sealed class DailyBandwidthService : IDailyBandwidthService, IDisposable
    {
        #region Fields

        private static readonly ILogger Logger;

        /// <summary>
        /// Makes the compare-then-write in the Consumed setter a single step for other threads.
        /// </summary>
        private readonly object _consumedLock;

        private readonly Valuable<long> _consumedValue;

        private readonly object _trafficLimitLock;

        private readonly Valuable<long> _trafficLimitValue;

        #endregion

        #region Constructors

        static DailyBandwidthService()
        {
            // ReSharper disable once InconsistentlySynchronizedField
            Logger = LogManager.GetCurrentClassLogger();
        }

        public DailyBandwidthService(
            IDataContainer dataContainer,
            IBandwidth24HoursService bandwidth24HoursService,
            IBandwidthEvents bandwidthEvents,
            IUserService userService,
            IBandwidthResetWatcher bandwidthResetWatcher)
        {
            this._consumedLock = new object();
            this._trafficLimitLock = new object();

            if (dataContainer == null)
            {
                throw new ArgumentNullException("dataContainer");
            }

            this.Bandwidth24HoursService = bandwidth24HoursService ?? throw new ArgumentNullException("bandwidth24HoursService");
            this.BandwidthEvents = bandwidthEvents ?? throw new ArgumentNullException("bandwidthEvents");
            this.UserService = userService ?? throw new ArgumentNullException("userService");
            this.BandwidthResetWatcher = bandwidthResetWatcher ?? throw new ArgumentNullException("bandwidthResetWatcher");

            var container = dataContainer.Open("hydra.windows.DailyBandwiddthService");
            this._consumedValue = container.CreateSecureValuable(ObjectProtector.DeriveSecureString("FreeHydraConsumedTraffic", 16), 0L);
            // The default limit is 500 × 1024 × 1024 = 524,288,000. It applies until a query
            // succeeds, and UpdateBandwidthStatus falls back to the same figure.
            this._trafficLimitValue = container.CreateSecureValuable(ObjectProtector.DeriveSecureString("FreeHydraTrafficLimit", 16), 500L * 1024 * 1024);

            // These three registrations are undone in Dispose, so any new one needs a matching
            // removal there.
            this.BandwidthEvents.BandwidthNotification += this.HandleBandwidthNotification;
            this.UserService.UserTypeChanged += this.HandleUserTypeChanged;
            this.BandwidthResetWatcher.AddDailyLimitResetHandler(this.HandleBandwidthReset);

            // ReSharper disable once UnusedVariable
            var ignored = Task.Run(this.UpdateBandwidthStatus);
        }

        #endregion

        #region Public Events

        public event ValueEventHandler<long> ConsumedChanged;

        public event ValueEventHandler<long> TrafficLimitChanged;

        #endregion

        #region Properties

        private IBandwidth24HoursService Bandwidth24HoursService { get; }

        private IBandwidthEvents BandwidthEvents { get; }

        private IUserService UserService { get; }

        private IBandwidthResetWatcher BandwidthResetWatcher { get; }

        public long Consumed
        {
            get { lock (this._consumedLock) return this._consumedValue.Value; }
            private set
            {
                lock (this._consumedLock)
                {
                    // An equal value returns early without a write or an event, so repeated
                    // notifications with the same traffic raise ConsumedChanged only once.
                    if (this._consumedValue.Value == value) return;

                    this._consumedValue.Value = value;
                }

                // Raised outside the lock, so other threads can read Consumed while handlers run.
                // The value passed may already have been replaced by then.
                this.ConsumedChanged.SafeEmit(this, value);
            }
        }

        public long TrafficLimit
        {
            get { lock (this._trafficLimitLock) return this._trafficLimitValue.Value; }
            // Public, unlike the Consumed setter, so callers can set the limit directly and still
            // raise TrafficLimitChanged.
            set
            {
                lock (this._trafficLimitLock)
                {
                    if (this._trafficLimitValue.Value == value) return;

                    this._trafficLimitValue.Value = value;
                }

                this.TrafficLimitChanged.SafeEmit(this, value);
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Only detaches the handlers. A query already in flight can still set both values and
        /// raise events after this returns.
        /// </summary>
        public void Dispose()
        {
            this.BandwidthEvents.BandwidthNotification -= this.HandleBandwidthNotification;
            this.UserService.UserTypeChanged -= this.HandleUserTypeChanged;
            this.BandwidthResetWatcher.RemoveDailyLimitResetHandler(this.HandleBandwidthReset);
        }

        /// <summary>
        /// Sets Consumed and then TrafficLimit, each under its own lock, so a reader may briefly
        /// see a new count with the old limit. On failure only the limit returns to 524,288,000;
        /// Consumed keeps its last value.
        /// </summary>
        private async Task UpdateBandwidthStatus()
        {
            try
            {
                var result = await this.Bandwidth24HoursService.QueryBandwidthFor24Hours();
                this.Consumed = result.Consumed;
                this.TrafficLimit = result.Limit;
            }
            catch (Exception exc)
            {
                Logger.Error(exc, CultureInfo.InvariantCulture, "Failed to query bandwidth status: {0}", "");
                this.TrafficLimit = 500L * 1024 * 1024;
            }
        }

        private void HandleBandwidthNotification(object sender, ValueEventArgs<BandwidthNotificationData> e)
        {
            Logger.Trace(CultureInfo.InvariantCulture, "{0}: {1}: {2}", "BandwidthService", "Handle Bandwidth notification", e.Value);
            // Notification types other than these two are ignored.
            switch (e.Value.NotificationType)
            {
                case BandwidthNotificationType.TrafficChanged:
                    this.Consumed = e.Value.Traffic;

                    break;
                case BandwidthNotificationType.Limit24HourHit:
                    // The count is pinned to the reported limit. For example, a limit of
                    // 524,288,000 makes Consumed read 524,288,000, so consumed equals the limit.
                    this.Consumed = e.Value.Limit;

                    break;
            }
        }

        /// <summary>
        /// An async void event handler. Query failures are caught inside UpdateBandwidthStatus, so
        /// a failed query only logs and resets the limit.
        /// </summary>
        private async void HandleUserTypeChanged(object sender, ValueEventArgs<UserType> e)
        {
            Logger.Trace(CultureInfo.InvariantCulture, "{0}: {1}: {2}", "BandwidthService", "UserTypeChanged", e.Value);
            await this.UpdateBandwidthStatus();
        }

        /// <summary>
        /// Registered with the reset watcher in the constructor. It re-queries both values in the
        /// same way as a user type change.
        /// </summary>
        private async void HandleBandwidthReset(object sender, EventArgs e)
        {
            Logger.Trace("UpdateBandwidthInformation");

            await this.UpdateBandwidthStatus();
        }

        #endregion
    }
}
