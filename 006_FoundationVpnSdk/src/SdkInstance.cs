/*
 * Wraps the UnifiedSDK client so that each public operation runs one at a time under a single
 * async lock. Before setting up a tunnel or listing locations, it makes sure the runner is up and
 * initializes the SDK. It logs in lazily with the current auth token and caches the login
 * response, which is cleared when the token becomes invalid. It turns every SDK failure into an
 * SdkException carrying a caller-chosen error code. Starting the VPN runs initialize, node lookup,
 * credentials and start in that order, and returns the endpoint of the first credential server.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.Auth;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Vpn.Reporting;
using Microsoft.Extensions.Logging;
using Nito.AsyncEx;
using UnifiedSDK;
using UnifiedSDK.Core;
using UnifiedSDK.Core.Model;
using UnifiedSDK.Core.Model.Enums;
using UnifiedSDK.Core.Model.EventArgs;
using UnifiedSDK.Core.RPC;
using UnifiedSDK.Core.RPC.Vpn;

namespace Foundation.Vpn.Sdk
{
    internal class SdkInstance : ISdkInstance
    {
        private readonly ILogger<SdkInstance> _logger;
        private readonly IValueProvider<IAuthToken> _authToken;
        private readonly SDK _sdk;
        private readonly ISdkRunner _sdkRunner;
        /// <summary>
        /// Fixed protocol, sent with both the locations request and the credentials request.
        /// </summary>
        private readonly Protocol _protocol = Protocol.OpenVpn;
        /// <summary>
        /// Held by every public operation and by the token-invalidation callback, so the private
        /// helpers below assume the caller already holds it and never take it themselves.
        /// </summary>
        private readonly AsyncLock _asyncLock = new AsyncLock();
        /// <summary>
        /// Null until the first successful login. Calls that pass a configuration to
        /// CallActionAsync log in when this is null, and the Carrier objects are built from it.
        /// </summary>
        private LoginResponse _loginResponse;
        /// <summary>
        /// Keyed by each custom location's Location string and looked up by VpnLocation.Code when a
        /// node is resolved. It is refilled whole on every location load.
        /// </summary>
        private readonly Dictionary<string, VpnCustomLocation> _vpnCustomLocations = new Dictionary<string, VpnCustomLocation>();
        /// <summary>
        /// Disposed first in DisposeAsync, so no token callback can try to take the lock after
        /// teardown begins.
        /// </summary>
        private readonly IDisposable _authTokenEventsRegistration;

        public SdkInstance(
            ILogger<SdkInstance> logger,
            IValueProviderCatalog valueProviderCatalog,
            SDK sdk,
            ISdkRunner sdkRunner
        )
        {
            Check.NotNull(logger, nameof(logger));
            Check.NotNull(valueProviderCatalog, nameof(valueProviderCatalog));
            Check.NotNull(sdk, nameof(sdk));
            Check.NotNull(sdkRunner, nameof(sdkRunner));

            _logger = logger;
            _authToken = valueProviderCatalog.Get<IAuthToken>();
            // The callback fires for every token change, but it only acts when the new value
            // equals AuthToken.Invalid.
            _authToken.TryObserveValueChanged(OnAuthTokenValueChanged,
                out _authTokenEventsRegistration);
            _sdk = sdk;
            _sdkRunner = sdkRunner;
        }

        /// <summary>
        /// Handlers are attached straight to the SDK object's event, so they are raised by the SDK
        /// and not by this class.
        /// </summary>
        public event EventHandler<ErrorOccurredEventArgs> ErrorOccurred
        {
            add => _sdk.ErrorOccurred += value;
            remove => _sdk.ErrorOccurred -= value;
        }

        public event EventHandler<TrafficChangedEventArgs> TrafficChanged
        {
            add => _sdk.TrafficChanged += value;
            remove => _sdk.TrafficChanged -= value;
        }

        public void Dispose()
        {
            // Blocks the calling thread until the async teardown, including logout, has finished.
            DisposeAsync().AsTask().GetAwaiter().GetResult();
        }

        public async ValueTask DisposeAsync()
        {
            using (await _asyncLock.LockAsync().ConfigureAwait(false))
            {
                _authTokenEventsRegistration?.Dispose();
                try
                {
                    // Throws InvalidOperationException when no login response is cached, which the
                    // first catch treats as nothing to do. An SdkException from the logout call is
                    // logged and not rethrown, so disposal still completes.
                    await LogoutInternalAsync().ConfigureAwait(false);
                }
                catch (InvalidOperationException)
                {
                    // not logged in, nothing to log out from
                }
                catch (SdkException e)
                {
                    _logger.LogError(e, "Error while stopping VPN.");
                }
            }
        }

        public async Task<System.Net.IPEndPoint> StartVpnAsync(
            ISdkConnectionConfiguration configuration,
            VpnLocation location,
            IVpnOperationDurationTracker durationTracker
        )
        {
            using (await _asyncLock.LockAsync().ConfigureAwait(false))
            {
                // Each phase is marked on the tracker by method name just before it runs, so the
                // tracker sees four starts in this order.
                durationTracker.TrackOperationStart(nameof(InitializeInternalAsync));
                await InitializeInternalAsync(configuration).ConfigureAwait(false);

                durationTracker.TrackOperationStart(nameof(GetVpnNodeInternalAsync));
                var vpnNode = await GetVpnNodeInternalAsync(configuration, location).ConfigureAwait(false);

                durationTracker.TrackOperationStart(nameof(GetCredentialsInternalAsync));
                var getCredentialsResponse =
                    await GetCredentialsInternalAsync(configuration, vpnNode).ConfigureAwait(false);

                durationTracker.TrackOperationStart(nameof(StartVpnInternalAsync));
                await StartVpnInternalAsync(configuration, vpnNode, getCredentialsResponse.Credentials)
                    .ConfigureAwait(false);

                // First() throws if the credentials hold no servers, and IPAddress.Parse throws
                // FormatException if Address is not a literal IP, such as a host name.
                var provideServer = getCredentialsResponse.Credentials.Servers.First();

                return new IPEndPoint(IPAddress.Parse(provideServer.Address), provideServer.Port);
            }
        }

        public async Task StopVpnAsync()
        {
            using (await _asyncLock.LockAsync().ConfigureAwait(false))
            {
                // Uses the overload without a configuration, so it never logs in or retries on an
                // invalid session.
                await CallActionAsync(() => _sdk.StopVpnAsync(new StopVpnRequest()), nameof(StopVpnAsync),
                    SdkErrorCodes.StopVpnError).ConfigureAwait(false);
            }
        }

        public async Task<SdkTunnelState> GetConnectionStateAsync()
        {
            using (await _asyncLock.LockAsync().ConfigureAwait(false))
            {
                var response = await CallActionAsync(() => _sdk.GetConnectionStateAsync(), nameof(GetConnectionStateAsync),
                    SdkErrorCodes.GetConnectionStateError).ConfigureAwait(false);

                // Runs after the SDK call has succeeded, so a NotImplementedException from an
                // unmapped state reaches the caller unwrapped.
                return ConvertOperationalState(response.OperationalState);
            }
        }

        public async Task<IEnumerable<VpnLocation>> GetLocationsAsync(ISdkConnectionConfiguration configuration)
        {
            using (await _asyncLock.LockAsync().ConfigureAwait(false))
            {
                // Initialization is repeated on every call, the same as in StartVpnAsync.
                await InitializeInternalAsync(configuration).ConfigureAwait(false);

                // Also refreshes the custom-location cache that GetVpnNodeInternalAsync reads.
                return await LoadLocationsInternalAsync(configuration).ConfigureAwait(false);
            }
        }

        private static SdkTunnelState ConvertOperationalState(OperationalState state)
        {
            switch (state)
            {
                case OperationalState.Idle:
                    return SdkTunnelState.TunnelIdle;
                case OperationalState.Connecting:
                    return SdkTunnelState.TunnelConnecting;
                case OperationalState.Connected:
                    return SdkTunnelState.TunnelConnected;
                case OperationalState.Disconnected:
                    return SdkTunnelState.TunnelDisconnected;
                default:
                    // Only Idle, Connecting, Connected and Disconnected are mapped, and any other
                    // value throws.
                    throw new NotImplementedException($"Device state {state} is not processed");
            }
        }

        private static IEnumerable<VpnLocation> ConvertLocations(IEnumerable<Location> locations)
        {
            // Deferred Select: the VpnLocation objects are created only when the caller enumerates
            // the result.
            return locations.Select(p => new VpnLocation(p.Name, p.Description));
        }

        private async Task<InitializeResponse> InitializeInternalAsync(ISdkConnectionConfiguration configuration)
        {
            // Runs before the SDK call, so initialization is always attempted against a running
            // runner.
            await _sdkRunner.EnsureRunningAsync().ConfigureAwait(false);

            return await CallActionAsync(() => InitializeInternalCoreAsync(),
                nameof(SDK.InitializeAsync), SdkErrorCodes.InitializationError).ConfigureAwait(false);

            Task<InitializeResponse> InitializeInternalCoreAsync()
            {
                // Subscribes to error, state-change and traffic events in one flag set. The domain
                // string and the method name are passed through unchanged.
                return _sdk.InitializeAsync(configuration.Domain.ToString(), nameof(SDK.InitializeAsync), MessageFormat.Json,
                    ServiceEvents.ErrorOccurred | ServiceEvents.StateChanged | ServiceEvents.TrafficChanged);
            }
        }
        private async Task LoginInternalAsync(ISdkConnectionConfiguration configuration)
        {
            var token = _authToken.Value;
            // Fails with CredentialsError before contacting the SDK, so while the token stays
            // invalid every call that needs a login fails the same way.
            if (AuthToken.Invalid.Equals(token))
            {
                throw new SdkException(SdkErrorCodes.CredentialsError, "You session is expired. Please Login again.");
            }

            var request = new LoginRequest
            {
                CarrierId = nameof(SDK.LoginAsync),
                DeviceId = configuration.DeviceHash,
                DeviceName = Environment.MachineName,
                Method = nameof(AuthenticationMethod.WindowsSdk),
                Token = token.ToString(),
                PreventDeviceIdEncode = true
            };
            // Only assigned when CallActionAsync returns. A failed login throws first and leaves
            // the previous value in place.
            _loginResponse = await CallActionAsync(() => _sdk.LoginAsync(request),
                    nameof(SDK.LoginAsync), SdkErrorCodes.LoginError)
                .ConfigureAwait(false);

            _logger.LogDebug("Login succeeded.");
        }
        private async Task LogoutInternalAsync()
        {
            // Copied into a local so the lambda uses the response that was cached when the call
            // began.
            LoginResponse logResponse = _loginResponse ?? throw new InvalidOperationException();
            await CallActionAsync(() => _sdk.LogoutAsync(logResponse.AccessToken),
                    nameof(SDK.LogoutAsync), SdkErrorCodes.LogoutError)
                .ConfigureAwait(false);
        }
        private async Task<VpnNode> GetVpnNodeInternalAsync(ISdkConnectionConfiguration configuration,
            VpnLocation location)
        {
            // An empty code or "." resolves to the optimal-location node and skips the cache.
            if (string.IsNullOrEmpty(location.Code) || location.Code == ".")
                return new OptimalLocationNode();

            // Lazily fills the cache on first use. A cache that is not empty is never refreshed
            // here.
            if (_vpnCustomLocations.Count == 0)
            {
                await LoadLocationsInternalAsync(configuration).ConfigureAwait(false);
            }

            lock (_vpnCustomLocations)
            {
                // The indexer throws KeyNotFoundException when the code is not among the loaded
                // custom locations.
                return _vpnCustomLocations[location.Code];
            }
        }

        private async Task<IEnumerable<VpnLocation>> LoadLocationsInternalAsync(ISdkConnectionConfiguration configuration)
        {
            // Goes through the login-aware overload, so GetLocationsInternalAsync reads
            // _loginResponse after any login or retry has happened.
            var response = await CallActionAsync(() => GetLocationsInternalAsync(),
                nameof(GetLocationsAsync), SdkErrorCodes.GetLocationError, configuration).ConfigureAwait(false);

            lock (_vpnCustomLocations)
            {
                _vpnCustomLocations.Clear();
                foreach (var vpnCustomLocation in response.VpnCustomLocations)
                {
                    // Add throws ArgumentException if the response holds two custom locations with
                    // the same Location string.
                    _vpnCustomLocations.Add(vpnCustomLocation.Location, vpnCustomLocation);
                }

                // return converted data
                return ConvertLocations(response.Locations);
            }
        }

        private Task<GetCredentialsResponse> GetCredentialsInternalAsync(
            ISdkConnectionConfiguration configuration,
            VpnNode vpnNode)
        {
            async Task<GetCredentialsResponse> GetCredentialsInternalCoreAsync()
            {
                // The carrier is set inside the action rather than before the call, so on a retry
                // it picks up the fresh login response.
                vpnNode.Carrier = new Carrier(_loginResponse);

                return await _sdk
                    .GetCredentialsAsync(vpnNode, true, _protocol,
                        new DnsServer {Label = "ToShield"}, null, null, configuration.ProductVersion.ToString(),
                        configuration.DeviceHash)
                    .ConfigureAwait(false);
            }

            return CallActionAsync(GetCredentialsInternalCoreAsync, nameof(SDK.GetCredentialsAsync),
                SdkErrorCodes.CredentialsError, configuration);
        }

        private Task<StartVpnResponse> StartVpnInternalAsync(
            ISdkConnectionConfiguration configuration,
            VpnNode vpnNode,
            Credentials credentials
        )
        {
            // All options except the node, credentials and device ID are fixed values for every
            // start.
            var request = new StartVpnRequest
            {
                VpnNode = vpnNode,
                Credentials = credentials,
                DeviceId = configuration.DeviceHash,
                EnableKillSwitch = false,
                EnablePreventIPLeak = true,
                BlockLocalNetworks = false,
                EnableTunnelLogging = true,
                HydraFireshieldConfig = null,
                HydraConfigTemplate = "SolleNixSafeBrowser_AdultContent_DNS",
                WaitConnected = true
            };
            // Uses the overload without login handling, so an invalid session here fails without a
            // retry.
            return CallActionAsync(() => _sdk.StartVpnAsync(request), nameof(StartVpnAsync),
                SdkErrorCodes.StartVpnError);
        }

        /// <summary>
        /// Retries at most once. If nothing was cached, it logs in first and then makes a single
        /// attempt. If a cached login exists and the call reports InvalidSession, the handler sets
        /// needLogin. The throw then matches the filter because no login has happened yet, so the
        /// loop logs in and runs the action a second time, and a second failure propagates. A
        /// failure that is not InvalidSession, a UnifiedSDK exception or a failed login propagates
        /// immediately.
        /// </summary>
        private async Task<T> CallActionAsync<T>(
            Func<Task<T>> action,
            string operationName,
            SdkErrorCodes errorCode,
            ISdkConnectionConfiguration configuration)
            where T : MethodResponse
        {
            // Sampled once on entry. Later changes come only from the result handler.
            var needLogin = _loginResponse == null;
            var loggedIn = false;

            while (true)
            {
                if (needLogin)
                {
                    await LoginInternalAsync(configuration).ConfigureAwait(false);
                    loggedIn = true;
                }

                try
                {
                    return await CallActionAsync(action, operationName, errorCode, (responseResult) =>
                    {
                        if (responseResult == ResponseResult.InvalidSession)
                        {
                            needLogin = true;
                        }
                    }).ConfigureAwait(false);
                }
                catch (SdkException) when (needLogin && !loggedIn)
                {
                    continue;
                }
            }
        }

        /// <summary>
        /// Awaits the action and passes its Result to the optional handler before checking it. A
        /// non-success result is logged and thrown as SdkException with the given code and the
        /// response's Result and Message. A UnifiedSDK SdkException is logged with its serialized
        /// response and rethrown wrapped, with the same code and the original as the inner
        /// exception. The handler is not called on that path.
        /// </summary>
        private async Task<T> CallActionAsync<T>(
            Func<Task<T>> action,
            string operationName,
            SdkErrorCodes errorCode,
            Action<ResponseResult> resultHandler = null)
            where T : MethodResponse
        {
            _logger.LogTrace($"{operationName} is executing.");

            try
            {
                var result = await action().ConfigureAwait(false);
                var response = new Res<T> { result = result };

                // Invoked before the success check so the retry overload can see InvalidSession
                // even though an exception follows.
                resultHandler?.Invoke(result.Result);

                if (result.Result != ResponseResult.Success)
                {
                    // The IsEnabled guards skip building the serialized text when the level is
                    // off.
                    if (_logger.IsEnabled(LogLevel.Error))
                        _logger.LogError($"Operation '{operationName}' returned {GetResult(result, ref response)}");

                    throw new SdkException(errorCode,
                        $"Operation '{operationName}' returned {result.Result}: {result.Message}");
                }

                if (_logger.IsEnabled(LogLevel.Trace))
                    _logger.LogTrace($"Operation '{operationName}' succeeded: {GetResult(result, ref response)}");

                return result;
            }
            catch (UnifiedSDK.Core.Model.SdkException e)
            {
                if (_logger.IsEnabled(LogLevel.Error))
                    _logger.LogError(
                        $"Operation '{operationName}' returned {e.Response.Error.Result}: {JsonHelper.SerializeObjectIndented(e.Response)}");

                throw new SdkException(errorCode,
                    $"Operation '{operationName}' returned {e.Response.Error.Result}: {e.Response.Error.Message}", e);
            }
        }

        /// <summary>
        /// Takes the async lock synchronously, so the cache is cleared only after any in-flight
        /// operation has released it. The next call that needs a login logs in again.
        /// </summary>
        private void OnAuthTokenValueChanged(object sender, ValueEventArgs<IAuthToken> e)
        {
            if (!AuthToken.Invalid.Equals(e.Value))
            {
                return;
            }

            using (_asyncLock.Lock())
            {
                _loginResponse = null;
                _logger.LogDebug("Login cache cleared");
            }
        }

        private Task<GetLocationsResponse> GetLocationsInternalAsync()
        {
            // Reads _loginResponse at call time, so the carrier reflects whichever login preceded
            // the call.
            return _sdk.GetLocationsAsync(_protocol, new Carrier(_loginResponse));
        }

        /// <summary>
        /// A BackendResponse is written out in full as indented JSON. Any other response falls back
        /// to its Result and Message fields.
        /// </summary>
        private static string GetResult<T>(MethodResponse methodResponse, ref Res<T> result) where T : MethodResponse
        {
            switch (result.result)
            {
                case BackendResponse backendResponse:
                    return JsonHelper.SerializeObjectIndented(backendResponse);
                default:
                    return $"Result: {methodResponse.Result}\nMessage: {methodResponse.Message}";
            }
        }
        /// <summary>
        /// Wraps the response so GetResult can take it by ref and switch on its runtime type.
        /// </summary>
        private struct Res<T> where T : MethodResponse
        {
            public T result;
        }
    }
}
