/*
 * Brings a VPN connection back after the system resumes from sleep. HandleSuspend records whether
 * traffic was diverted and, if so, the current location. HandleResume acts only when
 * ReconnectAfterResume is set and a connection was recorded. It waits for the primary network
 * interface, stops a connection that still diverts traffic, then calls Start up to three times
 * with 3 s pauses, bounded by a 60 s budget. Initialize attaches to power events and Teardown
 * detaches them. Dispose releases only the lock, so handlers stay attached until Teardown runs.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.Common.Diagnostics;
using Foundation.Common.Power;
using Foundation.Vpn;
using Foundation.Vpn.Networking;
using Foundation.Vpn.Common;
using NLog;
using Velbelor.Windows.Services.Connection;
using Velbelor.Windows.Services.Location;
using Velbelor.Windows.Services.NetworkAvailability;
using Check = Foundation.Annotations.Check;

namespace Velbelor.Windows.Services.Power
{
    internal sealed class PowerModeService : IPowerModeService, IDisposable
    {
        /// <summary>
        /// Overall budget for one resume. It bounds the adapter wait and the pauses between
        /// attempts, but Start itself receives no token and is not cut short.
        /// </summary>
        private static readonly TimeSpan ReconnectTimeout = TimeSpan.FromSeconds(60);
        private static readonly TimeSpan NetworkAdapterDiscoveryDelay = TimeSpan.FromSeconds(3);
        private static readonly TimeSpan NetworkAdapterDiscoveryTimeout = TimeSpan.FromSeconds(30);
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        private const int MaximumConnectRetries = 3;

        /// <summary>
        /// Written only by HandleSuspend when connected; an older value may remain, but
        /// HandleResume ignores it unless _wasConnected is true.
        /// </summary>
        private VpnLocation _location;

        /// <summary>
        /// Guards only _reconnectAfterResume; _wasConnected and _location are plain fields written
        /// on suspend and read on resume.
        /// </summary>
        private readonly ReaderWriterLockSlim _reconnectAfterResumeLock = new ReaderWriterLockSlim();

        private bool _reconnectAfterResume;
        private bool _wasConnected;

        public PowerModeService(
            [NotNull] IConnectionService connectionService,
            [NotNull] INetworkStateAwareness networkStateAwareness,
            [NotNull] ICurrentLocationService currentLocationService,
            [NotNull] INetworkAvailabilityChecker networkAvailabilityChecker)
        {
            ConnectionService = Check.NotNull(connectionService, nameof(connectionService));
            NetworkStateAwareness = Check.NotNull(networkStateAwareness, nameof(networkStateAwareness));
            CurrentLocationService = Check.NotNull(currentLocationService, nameof(currentLocationService));
            NetworkAvailabilityChecker = Check.NotNull(networkAvailabilityChecker, nameof(networkAvailabilityChecker));
        }

        private INetworkStateAwareness NetworkStateAwareness { get; }
        private IConnectionService ConnectionService { get; }
        private ICurrentLocationService CurrentLocationService { get; }
        private INetworkAvailabilityChecker NetworkAvailabilityChecker { get; }

        public bool ReconnectAfterResume
        {
            get
            {
                _reconnectAfterResumeLock.EnterReadLock();

                try
                {
                    return _reconnectAfterResume;
                }
                finally
                {
                    _reconnectAfterResumeLock.ExitReadLock();
                }
            }
            set
            {
                // The upgradeable lock lets readers continue during the comparison, and the write
                // lock is taken only when the value actually changes. Only one thread can hold it,
                // so concurrent setters run one at a time.
                _reconnectAfterResumeLock.EnterUpgradeableReadLock();

                try
                {
                    if (_reconnectAfterResume == value)
                    {
                        return;
                    }

                    _reconnectAfterResumeLock.EnterWriteLock();

                    try
                    {
                        _reconnectAfterResume = value;
                    }
                    finally
                    {
                        _reconnectAfterResumeLock.ExitWriteLock();
                    }
                }
                finally
                {
                    _reconnectAfterResumeLock.ExitUpgradeableReadLock();
                }
            }
        }

        public void Initialize()
        {
            // Events are attached before handlers are added; Teardown removes handlers first and
            // detaches last.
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
            _reconnectAfterResumeLock.Dispose();
        }

        private void HandleSuspend(object sender, EventArgs e)
        {
            // Whether traffic is diverted at suspend time is what counts as having been connected.
            _wasConnected = NetworkStateAwareness.IsTrafficDiverted;

            if (!_wasConnected)
                return;

            _location = CurrentLocationService.CurrentLocation;
        }

        private async void HandleResume(object sender, EventArgs e)
        {
            if (!ReconnectAfterResume || !_wasConnected)
                return;

            using (var timeoutSource = new CancellationTokenSource(ReconnectTimeout))
            {
                // Do not try to connect until network adapter is discovered by routing table.
                bool isNetworkAdapterReady = await NetworkAvailabilityChecker
                    .WaitForPrimaryNetworkInterface(
                        NetworkAdapterDiscoveryTimeout,
                        timeoutSource.Token);

                // If no interface appears within 30 s, or the 60 s budget runs out first, no
                // reconnect is attempted.
                if (!isNetworkAdapterReady)
                    return;

                // There is a small race window when ConnectionManager did not have enough time to
                // handle auto-reconnect, so we force reconnect here.
                if (NetworkStateAwareness.IsTrafficDiverted)
                {
                    try
                    {
                        // An InvalidOperationException is taken to mean the connection is already
                        // stopped. Other errors are logged and reported, and the reconnect
                        // attempts below still run.
                        await ConnectionService.Stop("a_sleep");
                    }
                    catch (InvalidOperationException)
                    {
                        // Connection is already stopped.
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex, "Failed to handle resume.");
                        ExceptionPolicy.ReportException(ex);
                    }
                }

                // Each failure is followed by a 3 s pause, including the third, so three failures
                // cost at least 9 s of pauses. Cancellation during a pause ends the retries at
                // once.
                for (var i = 0; i < MaximumConnectRetries; ++i)
                {
                    try
                    {
                        // Falls back to VpnLocation.Default when no location was recorded at
                        // suspend.
                        var result = await ConnectionService.Start(
                            _location ?? VpnLocation.Default,
                            "a_sleep");

                        // Start reports a failed attempt by its result, not by an exception.
                        if (result == ConnectionAttemptResult.Success)
                            return;

                        // Turning a non-success result into an exception sends it through the same
                        // logging and pause as a thrown error.
                        throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Reconnect ended with {0}.", result));
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(
                            ex,
                            CultureInfo.InvariantCulture,
                            "Failed to reconnect, attempt {0}/{1}",
                            i + 1,
                            MaximumConnectRetries);

                        try
                        {
                            // This pause is the only point in the loop that observes the 60 s
                            // budget.
                            await Task.Delay(NetworkAdapterDiscoveryDelay, timeoutSource.Token);
                        }
                        catch (OperationCanceledException oex)
                        {
                            // Reconnect timeout.
                            Logger.Error(
                                oex,
                                CultureInfo.InvariantCulture,
                                "{0}: Failed to reconnect due to reconnect timeout.",
                                nameof(HandleResume));

                            return;
                        }
                    }
                }
            }
        }
    }
}
