/*
 * Presents an SDK instance as a VPN connection. The constructor checks its dependencies and builds
 * the connection info from the provider's configuration. Initialize subscribes to SDK error
 * events, and each error is raised again as a Broken event. Both dispose paths release the info,
 * unsubscribe, disconnect and then run the cleanup callback, in that order.
 * SdkConnectionAttemptInfo carries the caller's options and properties with a fixed protocol and a
 * shared default discovery configuration.
 */
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.Networking;
using Foundation.Networking.VpnEndpoint.ServiceDiscovery;
using Foundation.Networking.VpnEndpoint.ServiceDiscovery.Configuration;
using Foundation.Networking.VpnEndpoint.ServiceDiscovery.Provider;
using Foundation.Networking.VpnEndpoint.Session;
using Microsoft.Extensions.Logging;

namespace Foundation.Vpn.Sdk
{
    internal sealed class SdkConnection : ISdkConnection
    {
        private readonly SdkConnectionInfo _connectionInfo;
        private readonly ILogger           _logger;
        private readonly Func<Task>        _cleanupTask;
        private readonly ISdkInstance      _sdkInstance;

        /// <summary>
        /// The flag is set only after disconnect and cleanup finish, so a dispose that throws
        /// part-way leaves it false and a later call repeats every step.
        /// </summary>
        private bool _disposed;
        
        public SdkConnection(ILogger<SdkConnection> logger, INetworkInterfaceCatalog networkInterfaceCatalog, ISdkInstance sdkInstance, IVpnConnectionAttemptInfo connectionAttemptInfo, Func<Task> cleanupTask, ISdkConnectionConfigurationProvider configurationProvider)
        {
            Check.NotNull(logger, nameof(logger));
            Check.NotNull(networkInterfaceCatalog, nameof(networkInterfaceCatalog));
            Check.NotNull(connectionAttemptInfo, nameof(connectionAttemptInfo));
            Check.NotNull(cleanupTask, nameof(cleanupTask));
            Check.NotNull(sdkInstance, nameof(sdkInstance));
            Check.NotNull(configurationProvider, nameof(configurationProvider));
            
            _logger      = logger;
            _cleanupTask = cleanupTask;
            _sdkInstance = sdkInstance;
            
            // The configuration is read once, here. The info object is disposed by both dispose
            // paths.
            _connectionInfo = new SdkConnectionInfo(sdkInstance, networkInterfaceCatalog, connectionAttemptInfo, configurationProvider.GetConfiguration());
        }

        public event EventHandler<ConnectionBrokenEventArgs> Broken;
        public IVpnConnectionInfo Info => _connectionInfo;

        /// <summary>
        /// Broken can fire only after this call. Disposal removes the handler whether or not it was
        /// added.
        /// </summary>
        public void Initialize()
        {
            _sdkInstance.ErrorOccurred += OnErrorOccurred;
        }

        public async ValueTask DisposeAsync()
        {
            if (_disposed) return;
            
            // The handler is removed before disconnecting, so errors raised while the VPN stops do
            // not raise Broken.
            _connectionInfo.Dispose();
            _sdkInstance.ErrorOccurred -= OnErrorOccurred;
            
            await DisconnectAsync().ConfigureAwait(false);
            await _cleanupTask().ConfigureAwait(false);

            _disposed = true;
        }

        public void Dispose()
        {
            if (_disposed) return;
            
            _connectionInfo.Dispose();
            _sdkInstance.ErrorOccurred -= OnErrorOccurred;

            // Runs the same steps as DisposeAsync, but blocks the calling thread on each awaited
            // call.
            DisconnectAsync().GetAwaiter().GetResult();
            _cleanupTask().GetAwaiter().GetResult();
            
            _disposed = true;
        }
        
        public async Task DisconnectAsync()
        {
            _logger.LogTrace("Disconnecting from VPN");
            
            // The state stays null when retrieval throws. Null is not equal to TunnelDisconnected,
            // so an unknown state still leads to StopVpnAsync.
            SdkTunnelState? state = null;
            try
            {
                state = await _sdkInstance.GetConnectionStateAsync().ConfigureAwait(false);
            }
            catch (SdkException) { }
            catch (NotImplementedException nie)
            {
                _logger.LogError(nie, "Connection State retrieval is not implemented - VPN Connection may not be closed");
            }

            // Only a tunnel that is confirmed disconnected skips the stop call.
            if (state == SdkTunnelState.TunnelDisconnected) return;
            
            try
            {
                // An SdkException here is swallowed, so disposal still goes on to the cleanup
                // callback.
                await _sdkInstance.StopVpnAsync().ConfigureAwait(false);
            }
            catch (SdkException) { }
        }
        
        private void OnErrorOccurred(object sender, UnifiedSDK.Core.Model.EventArgs.ErrorOccurredEventArgs e)
        {
            _logger.LogWarning("Error occurred (Code={0}, Message={1})", e.Error, e.Message);
            // Passes true with the SDK message. Nothing is raised if there are no subscribers.
            Broken?.Invoke(this, new ConnectionBrokenEventArgs(true, e.Message));
        }
    }
    
    internal class SdkConnectionAttemptInfo : IVpnConnectionAttemptInfo
    {
        /// <summary>
        /// One instance is shared by every attempt, because Configuration returns this field.
        /// </summary>
        private static readonly VpnServiceDiscoveryConfiguration DefaultConfiguration = new VpnServiceDiscoveryConfiguration();

        public SdkConnectionAttemptInfo(VpnOptions options, VpnConnectionProperties properties)
        {
            Options    = options;
            Properties = properties;
        }

        public VpnOptions                     Options { get; }
        public string                         Protocol => "VPNv2";
        public VpnConnectionProperties        Properties { get; }
        
        public VpnServiceDiscoveryConfiguration              Configuration => DefaultConfiguration;
        /// <summary>
        /// NetworkAdapter and ProtocolVersion are never assigned, so they stay null.
        /// </summary>
        public Foundation.Common.Networking.NetworkAdapter   NetworkAdapter { get; }
        public string                                        ProtocolVersion { get; }
    }
}
