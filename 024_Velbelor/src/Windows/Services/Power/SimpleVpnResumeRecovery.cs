/*
 * Restores a VPN connection after the machine sleeps and wakes. On suspend it records whether
 * traffic was being diverted and, if so, the current location. On resume it acts only when
 * `ReconnectAfterResume` is set and the connection was protected. It then waits for a primary
 * network interface, stops any still-diverted connection, and makes up to three start attempts
 * with three-second pauses, all bounded by a sixty-second budget. `Initialize` must be called to
 * hook power events and `Teardown` to unhook them. `Dispose` releases the lock.
 */
using Velbelor.Windows.Services.Connection;
using Foundation.Common.Diagnostics;
using Velbelor.Windows.Services.Location;
using Foundation.Common.Power;
using Velbelor.Windows.Services.NetworkAvailability;
using Foundation.Vpn.Common;
using NLog;
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;

namespace Velbelor.Windows.Services.Power
{
    internal sealed class SimpleVpnResumeRecovery
        : IPowerModeService, IDisposable
    {
        /// <summary>
        /// Overall budget for one resume. It covers the network wait (itself capped at thirty
        /// seconds) and the retry pauses, so a thirty-second network wait leaves about thirty
        /// seconds for reconnecting.
        /// </summary>
        private static readonly TimeSpan ResumeActionsTimeout = TimeSpan.FromSeconds(60);
        private static readonly TimeSpan RestartRetryCountdown = TimeSpan.FromSeconds(3);
        private static readonly TimeSpan NetworkConnectivityCheckTimeout = TimeSpan.FromSeconds(30);

        private const string PowerModeChangeReason = "PowerModeChange";
        
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Guards only `_reconnectAfterResume`, despite its name. `_lastLocation` and
        /// `_isConnectionProtected` are read and written without it.
        /// </summary>
        private readonly ReaderWriterLockSlim _locationLock = new ReaderWriterLockSlim();
        /// <summary>
        /// Written by the suspend handler only when traffic is diverted. When null, the resume
        /// handler falls back to `VpnLocation.Default`.
        /// </summary>
        private VpnLocation _lastLocation;
        private bool _reconnectAfterResume;
        private bool _isConnectionProtected;

        private readonly INetworkStateAwareness _networkStateAwareness;
        private readonly IConnectionService _connectionService;
        private readonly ICurrentLocationService _currentLocationService;
        private readonly INetworkAvailabilityChecker _networkAvailabilityChecker;

        public SimpleVpnResumeRecovery(
            IConnectionService connectionService,
            INetworkStateAwareness networkStateAwareness,
            ICurrentLocationService currentLocationService,
            INetworkAvailabilityChecker networkAvailabilityChecker)
        {
            this._connectionService = connectionService ?? throw new ArgumentNullException(nameof(connectionService));
            this._networkStateAwareness = networkStateAwareness ?? throw new ArgumentNullException(nameof(networkStateAwareness));
            this._currentLocationService = currentLocationService ?? throw new ArgumentNullException(nameof(currentLocationService));
            this._networkAvailabilityChecker = networkAvailabilityChecker ?? throw new ArgumentNullException(nameof(networkAvailabilityChecker));
        }

        private INetworkStateAwareness NetworkStateAwareness
        {
            get { return _networkStateAwareness; }
        }

        private IConnectionService ConnectionService
        {
            get { return _connectionService; }
        }

        private ICurrentLocationService CurrentLocationService
        {
            get { return _currentLocationService; }
        }

        private INetworkAvailabilityChecker NetworkAvailabilityChecker
        {
            get { return _networkAvailabilityChecker; }
        }

        public bool ReconnectAfterResume
        {
            get
            {
                _locationLock.EnterReadLock();
                try
                {
                    return _reconnectAfterResume;
                }
                finally
                {
                    _locationLock.ExitReadLock();
                }
            }
            set
            {
                // The upgradeable read lock lets an unchanged value return without taking the
                // exclusive write lock. Only one thread at a time may hold the upgradeable lock.
                _locationLock.EnterUpgradeableReadLock();
                try
                {
                    if (_reconnectAfterResume == value)
                    {
                        return;
                    }
                    _locationLock.EnterWriteLock();
                    try
                    {
                        _reconnectAfterResume = value;
                    }
                    finally
                    {
                        _locationLock.ExitWriteLock();
                    }
                }
                finally
                {
                    _locationLock.ExitUpgradeableReadLock();
                }
            }
        }

        public void Initialize()
        {
            // Attach comes before subscribing, and `Teardown` reverses the order: unsubscribe
            // first, then `Detach`.
            PowerModeEvents.Attach();
            PowerModeEvents.Resume += HandleResume;

            PowerModeEvents.Suspend += HandleSuspend;
        }

        public void Teardown()
        {
            PowerModeEvents.Resume -= HandleResume;
            PowerModeEvents.Suspend -= HandleSuspend;
            PowerModeEvents.Detach();            
        }

        public void Dispose()
        {
            _locationLock.Dispose();
        }

        private void HandleSuspend(object sender, EventArgs e)
        {
            // Recorded at every suspend, so a suspend without diverted traffic clears protection
            // and the next resume does nothing.
            _isConnectionProtected = NetworkStateAwareness.IsTrafficDiverted;
            if (!_isConnectionProtected)
            {
                return;
            }
            
            _lastLocation = CurrentLocationService.CurrentLocation;            
        }

        /// <summary>
        /// This is an event handler, so nothing awaits it. Exceptions from stop and start are
        /// caught inside, and the network wait converts cancellation into false.
        /// </summary>
        private async void HandleResume(object sender, EventArgs e)
        {
            if (!ReconnectAfterResume || !_isConnectionProtected)
            {
                return;
            }

            using (CancellationTokenSource cancellationTokenSource = new CancellationTokenSource(ResumeActionsTimeout))
            {
                // The caller's sixty-second token is linked with the thirty-second wait timeout,
                // so whichever expires first ends the wait. A false result abandons reconnection
                // entirely.
                if ((await NetworkAvailabilityChecker.WaitForPrimaryNetworkInterface(NetworkConnectivityCheckTimeout, cancellationTokenSource.Token)) == false)
                {
                    return;
                }                

                // A connection still marked as diverted after wake is stopped first, so the
                // following start begins from an inactive state.
                if (NetworkStateAwareness.IsTrafficDiverted)
                {
                    try
                    {
                        await ConnectionService.Stop(PowerModeChangeReason);
                    }
                    catch (InvalidOperationException)
                    {
                        // Unable to stop because VPN is inactive anyway.
                    }
                    catch (Exception exception)
                    {
                        Logger.Error(exception, "Unable to stop VPN during powerm mode change.");
                        ExceptionPolicy.ReportException(exception);
                    }
                }
                

                // Each pass runs until a start returns `Success`. A non-success result and a
                // thrown exception both fall through to the pause.
                const int count = 3;
                for (int i = 0; i < count; i++)
                {
                    try
                    {                        
                        // Reads `_lastLocation` as captured at suspend. For example, a suspend
                        // while connected to some location reconnects to that same location here.
                        if (await ConnectionService.Start(_lastLocation ?? VpnLocation.Default, PowerModeChangeReason) == ConnectionAttemptResult.Success)
                            break;
                    }
                    catch (Exception e1)
                    {
                        Logger.Error(e1, CultureInfo.InvariantCulture, "Connection attempt {0} during resume failed (of {1} attempts total).", i + 1, count);
                    }

                    try
                    {
                        // The pause also follows the third failed attempt, which only ends the
                        // loop. When the sixty-second budget runs out during a pause, further
                        // attempts are skipped.
                        await Task.Delay(RestartRetryCountdown, cancellationTokenSource.Token);
                    }
                    catch (OperationCanceledException operationCanceledException)
                    {
                        Logger.Error(operationCanceledException, CultureInfo.InvariantCulture, "Unable to reconnect after resume. Timeout of {0} reached while waiting for connection state.", ResumeActionsTimeout);
                        break;
                    }
                }
            }
        }
    }
}
