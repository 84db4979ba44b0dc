/*
 * Wraps another IConnectionService and tracks the VpnLocation the connection is at, passing Start,
 * Stop and State through to the wrapped service. Start records the requested location only when
 * the wrapped service reports Connected, and Stop clears the location before stopping. State
 * changes from the wrapped service are relayed through this object's own StateChanged event, after
 * the location is cleared for any state other than Connecting or Connected. The constructor
 * subscribes to the wrapped service and Dispose unsubscribes, so the handler stays attached until
 * Dispose runs.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Velbelor.Windows.Services.Connection;
using Velbelor.Windows.Services.Location;
using Velbelor.Windows.Services.Vpn;
using Foundation.Common;
using Foundation.Vpn.Common;
using NLog;

namespace Velbelor.Windows.Services
{
    internal sealed class CurrentLocationService : ICurrentLocationService, IConnectionService, IDisposable
    {
        #region Fields
        //----------------------------------------------------------------------------------------
        private static readonly ILogger sLogger = LogManager.GetCurrentClassLogger();

        private readonly         IConnectionService                        mDecoratedService;
        /// <summary>
        /// Guards only mCurrentLocation, and event emission happens outside it.
        /// </summary>
        private readonly object mLockObject = new object();
        private VpnLocation mCurrentLocation;
        private ValueEventHandler<ConnectionState>                         mStateChanged;
        private ValueEventHandler<VpnLocation>                             mCurrentLocationChanged;
        //----------------------------------------------------------------------------------------
        #endregion

        #region Properties / Indexers
        //----------------------------------------------------------------------------------------
        public event ValueEventHandler<ConnectionState>                 StateChanged
        {
            add    { mStateChanged         += value; }
            remove { mStateChanged         -= value; }
        }

        public event ValueEventHandler<VpnLocation> CurrentLocationChanged
        {
            add
            {
                mCurrentLocationChanged += value;
            }
            remove
            {
                mCurrentLocationChanged -= value;
            }
        }

        private IConnectionService DecoratedService
        {
            get { return mDecoratedService; }
        }

        public ConnectionState  State
        {
            get { return DecoratedService.State; }
        }

        public VpnLocation CurrentLocation
        {
            get
            {
                lock (mLockObject)
                {
                    return mCurrentLocation;
                }
            }
            // Only this class sets the location, from Start, Stop and HandleStateChanged.
            private set
            {
                lock (mLockObject)
                {
                    // Setting the same value again returns early, so CurrentLocationChanged fires
                    // only on an actual change.
                    if (mCurrentLocation == value) return;
                    mCurrentLocation = value;
                }
                // Raised after leaving the lock, so handlers run without the lock held.
                mCurrentLocationChanged.SafeEmit( this , value );
            }
        }
        //----------------------------------------------------------------------------------------
        #endregion

        #region Constructors / Destructors
        //----------------------------------------------------------------------------------------
        public CurrentLocationService( IConnectionService decoratedService )
        {
            mDecoratedService = decoratedService.RequireNotNull( nameof( decoratedService ) );

            // Pairs with the unsubscribe in Dispose.
            DecoratedService.StateChanged += HandleStateChanged;
        }
        //----------------------------------------------------------------------------------------
        #endregion

        #region Methods
        //----------------------------------------------------------------------------------------
        public async Task<ConnectionAttemptResult> Start( VpnLocation location , string reason )
        {
            sLogger.Trace( CultureInfo.InvariantCulture , Resources.VpnViewModelService_ , nameof(Start), nameof(location), location );
            var result = await DecoratedService.Start(location , reason);

            // A Connected result stores the requested location, and any other result resets it to
            // Default, so a failed attempt never leaves an old location showing.
            CurrentLocation = result == ConnectionAttemptResult.Connected ? location : VpnLocation.Default;
        
            return result;
        }

        public  async Task<bool>                Stop(string reason)
        {
            sLogger.Trace( nameof(Stop) );
            // Cleared before awaiting the wrapped Stop, so listeners see Default even if Stop
            // returns false.
            CurrentLocation = VpnLocation.Default;

            return await DecoratedService.Stop( reason );
        }

        public void Dispose()
        {
            DecoratedService.StateChanged -= HandleStateChanged;
        }

        private void HandleStateChanged(object sender , ValueEventArgs<ConnectionState> e)
        {
            sLogger.Trace( CultureInfo.InvariantCulture , Resources.VpnViewModelService_ , nameof(HandleStateChanged), nameof(e.Value), e.Value);

            // Connecting keeps the stored location, so a connect that is still in progress does
            // not clear it, and every other state resets it to Default.
            if (e.Value != ConnectionState.Connecting && e.Value != ConnectionState.Connected)
            {
                CurrentLocation = VpnLocation.Default;
            }
            // Relayed after the location update, so StateChanged subscribers that read
            // CurrentLocation already see the cleared value.
            mStateChanged.SafeEmit(this, e.Value);
        }
        //----------------------------------------------------------------------------------------
        #endregion
    }
}
