/*
 * Works out which VPN protocol names to report: the names that pass their local availability check
 * and are also listed by the discovered configuration, plus a fixed forced set. Initialize checks
 * each protocol, computes a first result, then subscribes to configuration updates. Each update is
 * queued on the task queue that also serves GetSupportedProtocolsAsync, so updates and reads go
 * through one queue. All name matching ignores case.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Reactive;
using Foundation.Common.Threading;
using Foundation.Composition;
using Foundation.Vpn.ServiceDiscovery;
using Foundation.Vpn.ServiceDiscovery.VpnProtocols;

using NLog;

namespace Foundation.Vpn
{
    internal sealed class VpnProtocols : IVpnProtocols, IInitializable, IAsyncDisposable, IDisposable
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        private readonly IEnumerable<IVpnProtocol> _vpnProtocols;
        private readonly IServiceConfigurationDiscoverer<VpnProtocolsConfiguration> _vpnProtocolsDiscoverer;

        /// <summary>
        /// Names from the latest discovered configuration. Each update replaces the whole set, and
        /// it is empty until the first update arrives.
        /// </summary>
        private readonly HashSet<String> _supportedProtocols;
        private readonly HashSet<String> _availableProtocols;
        /// <summary>
        /// Names reported whether or not they are available or configured. Initialize fills it.
        /// </summary>
        private readonly HashSet<String> _forcedToAvailableProtocols;

        private readonly TaskQueue _taskQueue;

        private readonly DisposableBag _disposableBag = new DisposableBag(1);

        /// <summary>
        /// Holds the last computed result. Each rebuild assigns a new set rather than changing this
        /// one, so a caller holding an earlier result sees it unchanged.
        /// </summary>
        private IEnumerable<String> _combinedProtocols = Enumerable.Empty<String>();

        public VpnProtocols(IEnumerable<IVpnProtocol> vpnProtocols, IServiceConfigurationDiscoverer<VpnProtocolsConfiguration> vpnProtocolsDiscoverer)
        {
            Check.NotNull(vpnProtocols, nameof(vpnProtocols));
            Check.NotNull(vpnProtocolsDiscoverer, nameof(vpnProtocolsDiscoverer));

            _vpnProtocols = vpnProtocols;
            _vpnProtocolsDiscoverer = vpnProtocolsDiscoverer;

            _availableProtocols = new HashSet<String>(StringComparer.OrdinalIgnoreCase);
            _supportedProtocols = new HashSet<String>(StringComparer.OrdinalIgnoreCase);
            _forcedToAvailableProtocols = new HashSet<String>(StringComparer.OrdinalIgnoreCase);

            _taskQueue = new TaskQueue();
        }

        public async Task<IEnumerable<String>> GetSupportedProtocolsAsync()
        {
            // The read goes through the same queue that applies configuration updates, so it is
            // ordered with them rather than run beside them.
            return await _taskQueue.Enqueue(() => _combinedProtocols).ConfigureAwait(false);
        }

        public async void Initialize()
        {
            var availableProtocols = new List<String>();

            foreach (var vpnProtocol in _vpnProtocols)
            {
                // Each protocol is awaited before the next is checked, so the checks run one at a
                // time and keep the injected order.
                if (await vpnProtocol.IsAvailable().ConfigureAwait(false))
                {
                    availableProtocols.Add(vpnProtocol.Name);
                }
                else
                {
                    Logger.Debug(CultureInfo.InvariantCulture, "Vpn protocol [{0}] not available", vpnProtocol.Name);
                }
            }

            _availableProtocols.UnionWith(availableProtocols);

            // The forced name is added before the first combine. Supported is still empty then, so
            // the intersection is empty and the first result is just the forced names.
            _forcedToAvailableProtocols.Add("SSD");
            UpdateCombinedProtocols();
            // Subscribing last means every configuration that arrives is combined with an
            // available set that is already filled.
            _disposableBag.Add(_vpnProtocolsDiscoverer.GetObservable().Subscribe(OnVpnProtocolsChanged));
        }

        public async ValueTask DisposeAsync()
        {
            _disposableBag.Dispose();
            await _taskQueue.DisposeAsync().ConfigureAwait(false);
            Dispose();
        }

        public void Dispose()
        {
            _disposableBag.Dispose();
            _taskQueue.Dispose();
        }

        private void OnVpnProtocolsChanged(VpnProtocolsConfiguration protocolsConfiguration)
        {
            Logger.Trace("Protocols configuration changed");
            _taskQueue.Enqueue(() => UpdateProtocolsConfiguration(protocolsConfiguration));
        }

        private Task UpdateProtocolsConfiguration(VpnProtocolsConfiguration configuration)
        {
            // Clearing first makes each configuration replace the earlier supported list rather
            // than add to it. Repeated names collapse in the set.
            _supportedProtocols.Clear();
            _supportedProtocols.UnionWith(configuration.Protocols.Select(protocol => protocol.Name));

            UpdateCombinedProtocols();

            return TaskServices.CompletedTask;
        }

        private void UpdateCombinedProtocols()
        {
            // For example, available {A,B}, supported {b,C} and forced {SSD} give {A,SSD}, because
            // A and b match when case is ignored.
            var combinedProtocols = new HashSet<String>(StringComparer.OrdinalIgnoreCase);
            combinedProtocols.UnionWith(_availableProtocols);
            combinedProtocols.IntersectWith(_supportedProtocols);
            combinedProtocols.UnionWith(_forcedToAvailableProtocols);

            _combinedProtocols = combinedProtocols;

            if (Logger.IsDebugEnabled)
            {
                Logger.Debug(
                    CultureInfo.InvariantCulture,
                    "Available [{0}] supported [{1}] combined [{2}]",
                    string.Join(",", _availableProtocols),
                    string.Join(",", _supportedProtocols),
                    string.Join(",", combinedProtocols));
            }
        }
    }
}
