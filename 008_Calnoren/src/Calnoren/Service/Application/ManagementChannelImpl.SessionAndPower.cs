/*
 * Handles subscription changes, power resume and shutdown for the management channel. A
 * subscription change is broadcast, picks the virtual location and clears the preselection, then
 * waits for the UI client. If still connected, it either disconnects (paid-only mode with the free
 * package active) or revokes the session through the connection queue. Resume reconnects to the
 * stored virtual location only if a connection existed before suspend and the network comes back
 * in time. Disposal runs once: it takes each lock before disposing it, disconnects, and releases
 * the connection manager, backend factory and service registry.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Common;
using Foundation.Common.Rpc.Subscription;
using Foundation.Common.Threading;
using Foundation.Vpn.Common;
using Calnoren.Common.Rpc;

namespace Calnoren.Service.Application
{
    public partial class ManagementChannelImpl
    {
        /// <summary>
        /// Everything runs inside the catch-all because an exception leaving an async void method
        /// has no caller to observe it.
        /// </summary>
        private async void OnSubscriptionStatusChanged(ValueEventArgs<SubscriptionStatus> args)
        {
            Logger.Trace($"{nameof(OnSubscriptionStatusChanged)} called.");

            var subscriptionStatus = args.Value;

            try
            {
                _eventsBroadcaster.OnSubscriptionChanged(subscriptionStatus);

                var freePackage = subscriptionStatus.FindPackage(PackageId.FreePackageId);
                // A missing or expired free package counts as free-activated. For example, an
                // expired free package resets the location to the default code and ignores any
                // preselection.
                var isFreeActivated = freePackage == null || freePackage.HasExpired;

                if (isFreeActivated)
                {
                    _virtualLocation.Value = VpnLocation.Default.Code;
                }
                else if (_preselectedVirtualLocation != null)
                {
                    _virtualLocation.Value = _preselectedVirtualLocation;
                }

                // Cleared after every change, so a preselected location is applied at most once.
                _preselectedVirtualLocation = null;

                // If the UI client doesn't connect within the timeout, the location change stands
                // but the connection is left untouched.
                if (!await WaitForUiClientConnected(UiClientConnectTimeout))
                {
                    return;
                }

                if (IsDisconnected())
                {
                    return;
                }

                if (IsPaidOnly() && isFreeActivated)
                {
                    _wasConnected.Value = false;
                    await DisconnectAsync($"{nameof(OnSubscriptionStatusChanged)}.UnsafeRevokeSession");
                }
                else
                {
                    // The revoke runs on the connection queue, and this handler awaits its
                    // completion.
                    await _connectionQueue.ScheduleAndWait(UnsafeRevokeSession, $"{nameof(OnSubscriptionStatusChanged)}.UnsafeRevokeSession");
                }

            }
            catch (Exception ex)
            {
                Logger.Error(ex, $"Failed to {nameof(OnSubscriptionStatusChanged)}().");
            }
        }

        /// <summary>
        /// Stores the reason for the connection report, clears any old detail, then asks the
        /// connection manager to revoke. A cancellation is only logged. Any other failure shuts the
        /// network down with the NotConnected state.
        /// </summary>
        private async Task RevokeSession(string reason)
        {
            try
            {
                Logger.Trace($"{nameof(RevokeSession)} called.");

                _connectionReportPropertiesProvider.Reason = reason;
                _connectionReportPropertiesProvider.ReasonDetail = null;
                await _vpnConnectionManager.RevokeSession();
            }
            catch (OperationCanceledException ex)
            {
                // ignore
                Logger.Warn(ex, $"{nameof(RevokeSession)}() was canceled.");
            }
            catch (Exception ex)
            {
                Logger.Error(ex, $"Failed to {nameof(RevokeSession)}().");
                HandleNetworkEvent(NetworkEvent.Shutdown, ConnectionFailedState.NotConnected);
            }
        }

        public async Task OnPowerResume()
        {
            Logger.Trace($"{nameof(OnPowerResume)} called.");

            try
            {
                if (!await WaitForUiClientConnected(UiClientConnectTimeout))
                {
                    Logger.Trace($"UI client isn't connected.");

                    return;
                }

                if (!_wasConnectedBeforeSuspend)
                {
                    Logger.Trace($"Wasn't connected.");

                    return;
                }

                // The flag is cleared before the network wait, so a network timeout drops this
                // reconnect and a later resume won't retry it.
                _wasConnectedBeforeSuspend = false;

                Logger.Trace($"Connecting after resume.");

                if (!await _networkDiscoveryManager.WaitForInternetConnection(NetworkAvailabilityTimeout))
                {
                    Logger.Error("Timeout waiting for network availability after resume.");
                    return;
                }

                await ConnectToAsync(_virtualLocation.Value, nameof(OnPowerResume));
                Logger.Trace($"Successfully reconnected.");
            }
            catch (Exception ex)
            {
                Logger.Error(ex, $"Failed to {nameof(OnPowerResume)}().");
            }
        }

        public async ValueTask DisposeAsync()
        {
            // Only the first call proceeds. Later calls return at once, even while the first is
            // still running.
            if (Interlocked.Increment(ref _disposeCounter) > 1)
            {
                return;
            }

            await ContextEx.SwitchToThreadPool();

            Logger.Trace($"{nameof(DisposeAsync)} called.");

            // Waits for the current holder to release before the lock is disposed. The
            // power-events lock below follows the same pattern.
            await _uiConnectedLock.LockAsync();

            _uiConnectedLock.Dispose();

            // The flag is false while disconnecting and is written back at the end, so it keeps
            // its value from before disposal.
            var wasConnected = _wasConnected.Value;

            Logger.Trace($"{nameof(DisposeAsync)} disconnecting.");
            _wasConnected.Value = false;

            try
            {
                await DisconnectAsync(nameof(DisposeAsync));
            }
            catch (Exception ex)
            {
                // A failed disconnect is logged and disposal continues.
                Logger.Error(ex, $"Failed to {nameof(DisconnectAsync)} within {nameof(DisposeAsync)}.");
            }

            Logger.Trace($"{nameof(DisposeAsync)} disposing vpn connection manager.");

            await Disposable.TryAsyncDispose(_vpnConnectionManager);

            Logger.Trace($"{nameof(DisposeAsync)} disposing locks.");

            await _servicePowerEventsLock.LockAsync();

            _servicePowerEventsLock.Dispose();

            Logger.Trace($"{nameof(DisposeAsync)} disposing backend factory.");

            _backendFactory.Dispose();

            Logger.Trace($"{nameof(DisposeAsync)} zeroing.");

            _wasConnected.Value = wasConnected;

            Disposable.TryDispose(_serviceRegistry);

            Logger.Trace($"{nameof(DisposeAsync)} completed.");
        }
    }
}
