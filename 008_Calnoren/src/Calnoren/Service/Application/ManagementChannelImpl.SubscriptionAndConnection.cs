/*
 * Serves the management RPC operations for purchase, sign-in, service state and VPN connection,
 * and relays engine events to the connected UI clients. Most purchase and authentication calls
 * take the caller's callback channel from the current OperationContext and pass it to a facade,
 * which replies through that channel; profiled calls hand their reply to the profiler through
 * SetResult. A connect request runs from Connect or ConnectTo through ConnectAction and
 * ConnectToAsync to UnsafeConnectToAsync, which starts the connection manager; disconnects go
 * through DisconnectAsync. Event handlers turn VPN state, traffic, subscription and network events
 * into broadcaster calls. The fields _wasConnected, _isTrafficDiverted and
 * _wasConnectedBeforeSuspend carry connection status across events, and across a suspend and
 * resume.
 */
using System;
using System.Collections.Immutable;
using System.Globalization;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Common.Networking;
using Foundation.Common.Rpc.Subscription;
using Foundation.Common.Threading;
using Foundation.Common.Tracking;
using Foundation.Premium;
using Foundation.Vpn.Common;
using Foundation.Vpn.Cooldown;
using Foundation.Vpn.Networking;
using Foundation.Vpn.Sdk;
using Calnoren.Common.Rpc;
using Calnoren.Common.Support;
using Calnoren.Service.Backend.Authentication;
using Calnoren.Service.Backend.Purchase;
using Calnoren.Service.Common;
using Calnoren.Service.Configuration;
using Calnoren.Service.Management;
using Calnoren.Service.Support;
using Calnoren.Common.Wcf;
using NLog;
using ConnectionState = Calnoren.Common.Rpc.ConnectionState;
using BandwidthData = Foundation.Common.Rpc.Subscription.BandwidthData;

namespace Calnoren.Service.Application
{
    public partial class ManagementChannelImpl : IManagementChannel, IAsyncDisposable
    {
        /// <summary>
        /// Confirms the pending upsell request with the upsell manager and then clears the
        /// first-run checker, both inside a WCF operation profiler.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ConfirmUpsellRequest(UpsellRequest request)
        {
            Logger.Trace("{TraceableId:Signature}: {Request}", Signature.Invoke(this),
                request);

            using (WcfOperationProfilersFactory.NewProfiler())
            {
                _upsellRequestsManager.ConfirmRequest(request);
                FirstRunChecker.Clear();
            }
        }

        /// <summary>
        /// OperationContext.Current is read without a null check, so this must run inside a WCF
        /// operation; the purchase facade answers through the caller's callback channel rather than
        /// a return value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void QuerySubscriptionConfiguration(
            bool invalidate)
        {
            var eventChannel = OperationContext.Current.GetCallbackChannel<IManagementEvents>();

            _purchaseFacade.QuerySubscriptionConfiguration(
                invalidate,
                eventChannel);
        }

        /// <summary>
        /// Uses the same callback-channel pattern: the payment result reaches only the client that
        /// submitted it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SubmitPayment(string plan, PaymentDetails details)
        {
            var eventChannel = OperationContext.Current.GetCallbackChannel<IManagementEvents>();

            _purchaseFacade.SubmitPayment(
                plan,
                details,
                eventChannel);
        }

        /// <summary>
        /// Passes the accept or decline choice for the product to the purchase facade, which
        /// replies on the caller's channel.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SubmitUpsellDecision(UpsellProduct product, bool accept)
        {
            var eventChannel = OperationContext.Current.GetCallbackChannel<IManagementEvents>();

            _purchaseFacade.SubmitUpsellDecision(
                product,
                accept,
                eventChannel);
        }

        /// <summary>
        /// Builds one entry per key, in input order, and hands the array to the profiler as the
        /// reply. For keys [A, B] the reply is [{A, state of A}, {B, state of B}]; duplicate keys
        /// give duplicate entries, and an empty array gives an empty reply.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void QueryServiceState(Guid[] keys)
        {
            using (var profiler = WcfOperationProfilersFactory.NewProfiler<KeyedValueMetadata[]>())
            {
                var result = new KeyedValueMetadata[keys.Length];
                var i = 0;
                foreach (var key in keys)
                {
                    // GetState is reached through the IServiceStateAggregator interface.
                    var value = ((IServiceStateAggregator)_serviceStateAggregator).GetState(key);
                    var item = new KeyedValueMetadata
                    {
                        Key = key,
                        Value = value,
                    };
                    // The array is sized to keys.Length, so i stays within bounds for every key.
                    result[i++] = item;
                }

                profiler.SetResult(result);
            }
        }

        /// <summary>
        /// Stores the code as given; nothing here checks that it is a two-letter code.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateCurrentLocalization(string code)
        {
            _languageCodeIso2.Value = code;
        }

        /// <summary>
        /// Reads the session's current counters; when none exist, the reply keeps the RX and TX
        /// defaults of a new BandwidthData.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetBandwidthData()
        {
            using (var profiler = WcfOperationProfilersFactory.NewProfiler<BandwidthData>())
            {
                var data = new BandwidthData();

                var counters = _vpnSessionStatistic.Counters;
                if (counters != null)
                {
                    data.RX = counters.ReceivedBytes;
                    data.TX = counters.TransmittedBytes;
                }

                profiler.SetResult(data);
            }
        }

        /// <summary>
        /// Gathers the IPv4 unicast addresses of every interface that passes
        /// CheckNetworkDeviceCriteria and lets AddressValidator choose the result. With no matching
        /// address it returns null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<string> GetIPv4Address()
        {
            // ToList runs the interface query once, so the Any check and the validator see the
            // same snapshot.
            var addresses = NetworkInterface.GetAllNetworkInterfaces()
                .Where(CheckNetworkDeviceCriteria)
                .SelectMany(networkInterface =>
                {
                    var networkProperties = networkInterface.GetIPProperties();
                    var address = from unicast in networkProperties.UnicastAddresses
                        where unicast.Address.AddressFamily == VpnConstants.AddressFamilies.Ipv4
                        select unicast.Address.ToString();

                    return address;
                })
                .ToList();

            // The early null return means the validator is never called with an empty list.
            if (addresses.Any() == false)
            {
                return null;
            }

            var result = await AddressValidator.ValidateAsync(addresses).ConfigureAwait(continueOnCapturedContext: false);

            return result;
        }

        /// <summary>
        /// Wraps the discovery manager's current flag in a completed task; no network probe runs
        /// here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Task<bool> GetIsInternetConnected()
        {
            return Task.FromResult(_networkDiscoveryManager.IsConnectedToInternet);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetVersion()
        {
            return _productInstance.Version.ToString();
        }

        /// <summary>
        /// Runs under _servicePowerEventsLock so power events are handled one at a time. Suspend
        /// records the connection state and pauses the service; ResumeAutomatic runs
        /// HandleWakeupEvent; any other status is only logged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void HandlePowerEvent(System.ServiceProcess.PowerBroadcastStatus powerStatus)
        {
            Logger.Info(CultureInfo.InvariantCulture, "Power event {PowerStatus} received", powerStatus);
            using (_servicePowerEventsLock.Lock())
            {
                Task task = null;
                switch (powerStatus)
                {
                    case System.ServiceProcess.PowerBroadcastStatus.Suspend:

                        // Captured before the pause task is started, so it holds the diversion
                        // state at the moment of suspend; HandleWakeupEvent reads it to decide
                        // whether to reconnect.
                        _wasConnectedBeforeSuspend = _isTrafficDiverted.Value;
                        _wasConnected.Value = false;
                        task = Task.Run(() => HandleServiceStateChanged(ServiceState.Paused));
                        break;

                    case System.ServiceProcess.PowerBroadcastStatus.ResumeAutomatic:
                        task = Task.Run(HandleWakeupEvent);
                        break;
                }
                if (task != null)
                {
                    Logger.Trace(CultureInfo.InvariantCulture, "Awaiting power event {PowerStatus} processing...", powerStatus);
                    // The handler waits for at most one second. A longer task keeps running after
                    // the lock is released, which the second trace message records.
                    if (task.Wait(TimeSpan.FromSeconds(1)))
                    {
                        Logger.Trace(CultureInfo.InvariantCulture, "Power event {PowerStatus} processed", powerStatus);
                    }
                    else
                    {
                        Logger.Trace(CultureInfo.InvariantCulture, "Power event {PowerStatus} processed asynchronously", powerStatus);
                    }
                }
            }
        }

        /// <summary>
        /// The counters deconstruct as (received, transmitted), and these map to RX and TX in that
        /// order before being broadcast to UI clients.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleTrafficCountersChanged(object sender, ValueEventArgs<VpnConnectionCounters> args)
        {
            var (receivedBytes, transmittedBytes) = args.Value;
            _eventsBroadcaster.OnBandwidthDataChanged(new BandwidthData
            {
                RX = receivedBytes,
                TX = transmittedBytes,
            });
        }

        /// <summary>
        /// Broadcasts the new status first, then checks whether the session is revoked and
        /// disconnects with reason Required if so. This is async void, so no caller can observe its
        /// exceptions; the catch logs failures of the revocation check or the disconnect.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async void HandleSubscriptionChanged(object sender, ValueEventArgs<SubscriptionStatus> args)
        {
            var status = args.Value;
            Logger.Trace("{TraceableId:Signature}: subscription changed {@Subscription}",
                Signature.Invoke(this), status);

            _eventsBroadcaster.OnSubscriptionChanged(status);

            try
            {
                var isRevoked = await _authenticationFacade.IsRevokedAsync().ConfigureAwait(continueOnCapturedContext: false);
                if (isRevoked)
                {
                    await DisconnectAsync(ConnectionReason.Required).ConfigureAwait(continueOnCapturedContext: false);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "{TraceableId:Signature}", Signature.Invoke(this));
            }
        }

        /// <summary>
        /// Disconnects first and signs out only after the disconnect has completed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task UnsafeRevokeSession(string reason)
        {
            await DisconnectAsync(ConnectionReason.Required).ConfigureAwait(continueOnCapturedContext: false);
            await _authenticationFacade.SignOutAsync().ConfigureAwait(continueOnCapturedContext: false);
        }

        /// <summary>
        /// Only Running and Paused count as connected; Stopped, Starting, Reconnecting and any
        /// other state return true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsDisconnected()
        {
            switch (_vpnConnectionManager.State)
            {
                case VpnState.Running:
                case VpnState.Paused:
                    return false;

                default:
                    return true;
            }
        }

        /// <summary>
        /// True only when the registry value can be read and is true; a missing or unreadable value
        /// gives false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsPaidOnly()
        {
            var result =
                _registryDataContainer.TryRead(RegistryKeys.Application.PaidOnly, out var paidOnly) &&
                paidOnly;

            return result;
        }

        /// <summary>
        /// Broadcast errors are logged and kept here, so they do not reach the code that raised the
        /// event.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleTrialwareStatusChanged(object sender, ValueEventArgs<TrialwareStatus> args)
        {
            try
            {
                _eventsBroadcaster.OnTrialwareStatusChanged(args.Value);
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "{TraceableId:Signature}", Signature.Invoke(this));
            }
        }

        /// <summary>
        /// Starts both jobs on the thread pool without awaiting them, so the event returns at once
        /// and the two run side by side.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleClientChannelConnected(object sender, EventArgs args)
        {
            Task.Run(HandleConnectedClient);
            Task.Run(_purchaseFacade.UpdateSubscriptionConfigurationIfOutdated);
        }
        /// <summary>
        /// True when the broadcaster has at least one target registered.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool AreUiClientConnected()
        {
            var isTargetCollectionEmpty = _eventsBroadcaster.IsTargetCollectionEmpty();

            return !isTargetCollectionEmpty;
        }

        /// <summary>
        /// Hands AreUiClientConnected and the timeout to TaskServices.WaitUntil; the task's bool
        /// comes from that helper.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Task<bool> WaitForUiClientConnected(TimeSpan timeout)
        {
            return TaskServices.WaitUntil(AreUiClientConnected, timeout);
        }

        /// <summary>
        /// Logs the request and forwards it unchanged to every UI client through the broadcaster.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleUpsellRequested(object sender, ValueEventArgs<UpsellRequest> args)
        {
            var request = args.Value;
            Logger.Trace(CultureInfo.InvariantCulture, "{@UpsellRequest}", request);

            _eventsBroadcaster.OnUpsellRequested(request);
        }

        /// <summary>
        /// Forwards the new acceptance value to UI clients.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleGdprPolicyAcceptedChanged(object sender, ValueEventArgs<Bool> args)
        {
            _eventsBroadcaster.OnGdprPolicyAcceptedChanged(args.Value);
        }

        /// <summary>
        /// The sender is cast to IManagementEvents, so this handler fits only callback channel
        /// objects; any other sender throws InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleFaultedOrClosing(object sender, EventArgs args)
        {
            var channel = (IManagementEvents)sender;
            RemoveCallbackChannel(channel);
        }

        /// <summary>
        /// Enabled only when a UI client is connected and the user is either not restricted to paid
        /// use or is premium. Example: a client connected, PaidOnly true, not premium gives false;
        /// no clients gives false whatever else holds.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateNetworkChangeManagerEnabledState()
        {
            _networkChangePropertiesProvider.IsEnabled = AreUiClientConnected() &&
                (!IsPaidOnly() || _userStatus.IsPremium);
        }

        /// <summary>
        /// Reads the flag set at Suspend. If traffic was diverted then, it reconnects with reason
        /// Manual; otherwise it only returns the service state to Running.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task HandleWakeupEvent()
        {
            var wasConnectedBeforeSuspend = _wasConnectedBeforeSuspend;

            if (wasConnectedBeforeSuspend)
            {
                await ConnectAsync(ConnectionReason.Manual).ConfigureAwait(continueOnCapturedContext: false);
            }
            else
            {
                await HandleServiceStateChanged(ServiceState.Running).ConfigureAwait(continueOnCapturedContext: false);
            }
        }

        /// <summary>
        /// Disposes the authentication facade, then the connection manager, then the discovery
        /// manager, awaiting each before the next starts.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async ValueTask DisposeAsync()
        {
            await _authenticationFacade.DisposeAsync().ConfigureAwait(continueOnCapturedContext: false);

            await _vpnConnectionManager.DisposeAsync().ConfigureAwait(continueOnCapturedContext: false);

            _networkDiscoveryManager.Dispose();
        }

        /// <summary>
        /// Passes the login and password with the caller's channel; the sign-in result arrives on
        /// that channel.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SignIn(SignInInfo info)
        {
            var eventChannel = OperationContext.Current.GetCallbackChannel<IManagementEvents>();

            _authenticationFacade.SignIn(
                info.Login,
                info.Password,
                eventChannel);
        }

        /// <summary>
        /// The sign-out result is delivered through the caller's callback channel.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SignOut()
        {
            var eventChannel = OperationContext.Current.GetCallbackChannel<IManagementEvents>();

            _authenticationFacade.SignOut(eventChannel);
        }

        /// <summary>
        /// The invalidate flag is passed through; the subscription reply goes to the caller's
        /// channel.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void QuerySubscription(
            bool invalidate)
        {
            var eventChannel = OperationContext.Current.GetCallbackChannel<IManagementEvents>();

            _authenticationFacade.QuerySubscription(
                invalidate,
                eventChannel);
        }

        /// <summary>
        /// Reads a stored identifier, defaulting to empty. If it is empty or whitespace, nothing
        /// happens. Otherwise a device-bound sign-in starts in the background and the stored value
        /// is cleared without waiting, so it is used once even if sign-in fails.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void TryPerformAutoLogin(IDataContainer registryDataContainer)
        {
            var uniqueIdentifierMaybe = registryDataContainer.CreateValuable(
                Foundation.Common.RegistryKeys.Paths.Hotspot, string.Empty);
            var uniqueIdentifier = uniqueIdentifierMaybe.Value;
            if (string.IsNullOrWhiteSpace(uniqueIdentifier))
            {
                return;
            }

            Task.Run(async () =>
            {
                var signInResponse = await _authenticationFacade.InternalSignin(
                    uniqueIdentifier,
                    deviceBound: true).ConfigureAwait(continueOnCapturedContext: false);
                // A null response or a false status is passed over silently; only success is
                // logged.
                if (signInResponse?.Status is true)
                {
                    Logger.Info("Automatically signed in");
                }
            });

            // This clear runs while the sign-in may still be in progress; the lambda holds its own
            // copy in the captured local.
            uniqueIdentifierMaybe.Value = string.Empty;
        }

        /// <summary>
        /// Returns silently when there is no WCF operation context. Otherwise it connects to the
        /// stored virtual location and blocks until the attempt ends; GetResult rethrows the
        /// original exception rather than an AggregateException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Connect(ConnectionReason reason)
        {
            if (OperationContext.Current == null)
            {
                return;
            }

            using (WcfOperationProfilersFactory.NewProfiler())
            {
                var location = _virtualLocation.Value;
                
                // MapConnectionReason yields the string reason that ConnectAction takes.
                ConnectAction(MapConnectionReason(reason), location).GetAwaiter().GetResult();
            }
        }

        /// <summary>
        /// Same as Connect but with a caller-supplied location and no operation-context check.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ConnectTo(string location, ConnectionReason reason)
        {
            using (WcfOperationProfilersFactory.NewProfiler())
            {
                ConnectAction(MapConnectionReason(reason), location).GetAwaiter().GetResult();
            }
        }

        /// <summary>
        /// Clears _wasConnected before blocking on the disconnect, so the flag is false even if the
        /// disconnect throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Disconnect(ConnectionReason reason)
        {
            using (WcfOperationProfilersFactory.NewProfiler())
            {
                _wasConnected.Value = false;
                
                DisconnectAsync(reason).GetAwaiter().GetResult();
            }
        }

        /// <summary>
        /// Reports the connection manager's state in RPC terms through Map.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ConnectionState GetConnectionState()
        {
            return Map(_vpnConnectionManager.State);
        }

        /// <summary>
        /// Starting and Reconnecting both map to Connecting; any state not listed maps to Stopped.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static ConnectionState Map(VpnState state)
        {
            switch (state)
            {
                case VpnState.Stopped:
                    return ConnectionState.Stopped;

                case VpnState.Running:
                    return ConnectionState.Connected;

                case VpnState.Starting:
                    return ConnectionState.Connecting;

                case VpnState.Paused:
                    return ConnectionState.Paused;

                case VpnState.Reconnecting:
                    return ConnectionState.Connecting;

                default:
                    return ConnectionState.Stopped;
            }
        }

        /// <summary>
        /// The IPv4 lookup only feeds the trace log and does not change the connection. The method
        /// returns null as its object result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async ValueTask<object> ConnectAction(string reason, string location)
        {
            var ipAddress = await GetIPv4Address().ConfigureAwait(continueOnCapturedContext: false);
            Logger.Trace("{TraceableId:Signature}: {IpAddress}", Signature.Invoke(this), ipAddress);

            await ConnectToAsync(location, reason).ConfigureAwait(continueOnCapturedContext: false);

            return default;
        }

        /// <summary>
        /// A broken connection is reported as Lost; the session and connection payload is not used.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleConnectionBroken(object sender, ValueEventArgs<(VpnSession Session, VpnConnection Connection)> args)
        {
            HandleNetworkEvent(NetworkEvent.Lost);
        }

        /// <summary>
        /// Reported as Failed, which also clears _wasConnected in HandleNetworkEvent.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleFailedToConnect(object sender, ValueEventArgs<(VpnSession Session, VpnConnection Connection)> args)
        {
            HandleNetworkEvent(NetworkEvent.Failed);
        }

        /// <summary>
        /// Treated the same as a broken connection: Lost, with _wasConnected kept.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleUnexpectedDeceased(object sender, ValueEventArgs<(VpnSession Session, VpnConnection Connection)> args)
        {
            HandleNetworkEvent(NetworkEvent.Lost);
        }

        /// <summary>
        /// Maps the new state and broadcasts it to every UI client.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleVpnConnectionManagerStateChanged(object sender, ValueEventArgs<VpnState> args)
        {
            var connectionState = Map(args.Value);
            Logger.Trace("{ConnectionState}", connectionState);

            _eventsBroadcaster.OnConnectionStateChanged(connectionState);
        }

        /// <summary>
        /// Stores the flag every time, but only a true value runs the connected handling; false is
        /// just recorded.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleIsTrafficDivertedChanged(object sender, ValueEventArgs<bool> args)
        {
            var divertedSuccessfully = args.Value;
            _isTrafficDiverted.Value = divertedSuccessfully;
            if (divertedSuccessfully)
            {
                HandleConnected(sender, args);
            }
        }

        /// <summary>
        /// Sets _wasConnected, then clears the first-run checker only when the upsell manager has
        /// no pending request.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleConnected(object sender, EventArgs args)
        {
            _wasConnected.Value = true;
            var upsellRequest = _upsellRequestsManager.TryGetRequest();
            if (upsellRequest != UpsellRequest.None)
            {
                return;
            }

            FirstRunChecker.Clear();
        }

        /// <summary>
        /// Failed clears _wasConnected while Lost keeps it; both are broadcast with failedState,
        /// which is the enum default when omitted, as in every call in this class. Any other event
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleNetworkEvent(NetworkEvent networkEvent, ConnectionFailedState failedState = default)
        {
            switch (networkEvent)
            {
                case NetworkEvent.Failed:
                case NetworkEvent.Lost:
                    if (networkEvent == NetworkEvent.Failed)
                    {
                        _wasConnected.Value = false;
                    }

                    _eventsBroadcaster.OnNetworkEvent(new NetworkEventArgs
                    {
                        Event = networkEvent,
                        FailedState = failedState,
                    });
                    break;

                default:
                    throw new ArgumentOutOfRangeException(nameof(networkEvent), networkEvent, null);
            }
        }

        /// <summary>
        /// Disconnected maps to AuthenticationError, and any status not listed maps to
        /// UnknownError.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static ConnectionFailedState Map(Foundation.Vpn.Common.NetworkAdapterStatus state)
        {
            switch (state)
            {
                case Foundation.Vpn.Common.NetworkAdapterStatus.Connected:
                    return ConnectionFailedState.Connected;

                case Foundation.Vpn.Common.NetworkAdapterStatus.Disconnected:
                    return ConnectionFailedState.AuthenticationError;

                case Foundation.Vpn.Common.NetworkAdapterStatus.ConnectedNoInternet:
                    return ConnectionFailedState.ConnectedNoInternet;

                case Foundation.Vpn.Common.NetworkAdapterStatus.UnknownCertificate:
                    return ConnectionFailedState.UnknownCertificate;

                default:
                    return ConnectionFailedState.UnknownError;
            }
        }

        /// <summary>
        /// Any state other than Stopped, including Starting, Paused and Reconnecting, triggers a
        /// Manual disconnect first, so the new start follows the teardown of any running or pending
        /// connection.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async ValueTask<VpnSession> ConnectToAsync(string location, string reason)
        {
            var currentState = _vpnConnectionManager.State;
            if (currentState != VpnState.Stopped)
            {
                await DisconnectAsync(ConnectionReason.Manual).ConfigureAwait(continueOnCapturedContext: false);
            }

            var result = await UnsafeConnectToAsync(location, reason).ConfigureAwait(continueOnCapturedContext: false);
            return result;
        }

        /// <summary>
        /// Builds settings with the application proxy off, all traffic diverted, and the given
        /// reason and location, then returns the session from the connection manager's StartAsync.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task<VpnSession> UnsafeConnectToAsync(string location, string reason)
        {
            var applicationProxyMaybe = false;
            var connectionSettings = new VpnConnectionSettings
            {
                ApplicationProxyEnabled = applicationProxyMaybe,
                ConnectionReason = reason,
                Location = location,
                TrafficDiversion = Foundation.Vpn.Common.NetworkTrafficDiversion.All,
            };

            var result = await _vpnConnectionManager.StartAsync(connectionSettings).ConfigureAwait(continueOnCapturedContext: false);
            return result;
        }
    }
}
