/*
 * Forwards IsTrafficDiverted change events from the network-state awareness into a Bool value
 * provider, which the constructor looks up from the value catalog under the VPN-state key.
 * Initialize attaches the handler and Dispose detaches it, so changes raised before Initialize or
 * after Dispose are not forwarded.
 */
using Foundation.Annotations;
using Foundation.Composition;
using Foundation.Common.Data;
using NLog;

namespace Foundation.Vpn.Networking
{
    /// <summary>
    /// Keeps client-app (e.g. the GUI part of the VPN app) up-to-date about the IsTrafficDiverted value, which indicates
    /// a network has been detected that prevents certain types of network traffic over the network.
    /// </summary>
    internal sealed class TrafficDivertedValuableUpdateService : IContainerScopeService
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Resolved once in the constructor; every later change is written into this same provider
        /// instance.
        /// </summary>
        private readonly IValueProvider<Foundation.Common.Bool> _isTrafficDivertedValueProvider;
        private readonly INetworkStateAwareness _networkStateAwareness;

        public TrafficDivertedValuableUpdateService(IValueProviderCatalog valueProviderCatalog,
            INetworkStateAwareness networkStateAwareness)
        {
            Check.NotNull(valueProviderCatalog, nameof(valueProviderCatalog));
            Check.NotNull(networkStateAwareness, nameof(networkStateAwareness));

            _isTrafficDivertedValueProvider = valueProviderCatalog.Get<Foundation.Common.Bool>(Vpn.ValueKeys.VpnState.IsTrafficDiverted);
            _networkStateAwareness = networkStateAwareness;
        }

        public void Initialize()
        {
            // Only changes raised after this subscription reach the provider; nothing here pushes
            // the value current at start-up.
            _networkStateAwareness.IsTrafficDivertedChanged += NetworkStateAwarenessOnIsTrafficDivertedChanged;
        }

        public void Dispose()
        {
            _networkStateAwareness.IsTrafficDivertedChanged -= NetworkStateAwarenessOnIsTrafficDivertedChanged;
        }

        private void NetworkStateAwarenessOnIsTrafficDivertedChanged(object? sender, Foundation.Common.ValueEventArgs<bool> e)
        {
            // The event's plain bool is cast to the catalog's Bool type; a rejected write is only
            // logged and is not retried.
            if (!_isTrafficDivertedValueProvider.TrySetValue((Foundation.Common.Bool)e.Value))
            {
                Logger.Warn("Could not set the IsTrafficDiverted flag");
            }
        }
    }
}
