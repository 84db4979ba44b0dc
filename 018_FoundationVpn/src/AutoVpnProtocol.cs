/*
 * Chooses a concrete VPN protocol for the caller and hands the work to it.
 * CreateConnectionAttemptAsync reads the discovered server configuration for the requested virtual
 * location and maps its protocol names to injected protocols that report themselves available. It
 * then tries them in that order until one returns an attempt, recording the chosen name in
 * ConnectionProtocolName. ConnectAsync later routes the attempt to the injected protocol whose
 * name matches the attempt's Protocol. The name-to-protocol map is built under a lock on the first
 * call that finds any available protocol, and is reused after that.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Extensions;
using Foundation.Common.Reactive;
using Foundation.ServiceDiscovery;
using Foundation.Vpn.ServiceDiscovery;
using Foundation.Vpn.ServiceDiscovery.VpnProtocols;
using Foundation.Vpn.Extensions;
using Foundation.Vpn.Reporting;
using NLog;

namespace Foundation.Vpn
{
    /// <summary>The auto vpn protocol.</summary>
    internal sealed class AutoVpnProtocol : IVpnProtocol
    {
        public const string ProtocolName = "auto";
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();
        private readonly IEnumerable<IVpnProtocol> _protocols;
        private readonly IServiceConfigurationDiscoverer<VpnProtocolsConfiguration> _vpnProtocolsDiscoverer;
        /// <summary>
        /// Cache of available protocols keyed by name. Nothing in this class clears it once it is
        /// filled, so later changes in availability are not seen.
        /// </summary>
        private readonly Dictionary<string, IVpnProtocol> _aggregatedProtocolsByName;
        private readonly object _protocolsLock;
        /// <summary>
        /// Holds "auto" until a creation attempt runs. It is overwritten before each protocol is
        /// tried, so after a failed run it names the last protocol attempted.
        /// </summary>
        private string _connectionProtocolName;

        public AutoVpnProtocol(
            IEnumerable<IVpnProtocol> protocols,
            IServiceConfigurationDiscoverer<VpnProtocolsConfiguration> vpnProtocolsDiscoverer)
        {
            Check.NotNull(protocols, nameof(protocols));
            Check.NotNull(vpnProtocolsDiscoverer, nameof(vpnProtocolsDiscoverer));

            _protocols = protocols;
            _vpnProtocolsDiscoverer = vpnProtocolsDiscoverer;
            // Keys ignore case so server-supplied names match local protocol names regardless of
            // casing.
            _aggregatedProtocolsByName = new Dictionary<string, IVpnProtocol>(StringComparer.OrdinalIgnoreCase);
            _protocolsLock = new object();
            ConnectionProtocolName = ProtocolName;
        }

        /// <summary>
        /// Gets the name of the protocol.
        /// This is the same value that should be passed in the Hub request.
        /// </summary>
        public string Name => ProtocolName;

        /// <summary>
        /// Gets the name of the protocol used for the last connection.
        /// </summary>
        public string ConnectionProtocolName
        {
            get => _connectionProtocolName;
            private set => _connectionProtocolName = value;
        }


        /// <summary>
        /// Always reports available itself; the real availability checks happen per inner protocol
        /// when the cache is built.
        /// </summary>
        public Task<bool> IsAvailable()
        {
            return Task.FromResult(true);
        }

        /// <summary>Establishes connection between client and server.</summary>
        /// <param name="connectionAttemptInfo">The connection attempt info.</param>
        /// <param name="connectionLogConsumer">The connection log consumer.</param>
        /// <param name="durationMeter">The duration meter.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The <see cref="Task"/> whose result is an <see cref="IVpnConnection"/>.</returns>
        public Task<IVpnConnection> ConnectAsync(
            IVpnConnectionAttemptInfo connectionAttemptInfo,
            IVpnConnectionLogConsumer connectionLogConsumer,
            IVpnOperationDurationTracker durationMeter,
            CancellationToken cancellationToken)
        {
            Check.NotNull(connectionAttemptInfo, nameof(connectionAttemptInfo));
            Check.NotNull(connectionLogConsumer, nameof(connectionLogConsumer));

            // Single throws when no injected protocol, or more than one, has the attempt's
            // protocol name (ignoring case), so those names must be unique.
            return _protocols.Single(vpnProtocol =>
                    vpnProtocol.Name.Equals(connectionAttemptInfo.Protocol, StringComparison.OrdinalIgnoreCase))
                .ConnectAsync(connectionAttemptInfo, connectionLogConsumer, durationMeter, cancellationToken);
        }

        /// <summary>
        /// Creates <see cref="IVpnConnectionAttemptInfo"/> instance.
        /// </summary>
        /// <param name="attemptID">The identifier of the attempt.</param>
        /// <param name="options">The settings of the connection.</param>
        /// <param name="reason">The reason.</param>
        /// <returns>
        /// The <see cref="Task"/> whose result is a <see cref="IVpnConnectionAttemptInfo"/> instance.
        /// </returns>
        public async Task<IVpnConnectionAttemptInfo> CreateConnectionAttemptAsync(
            Guid attemptID,
            VpnOptions options,
            Reason reason)
        {
            Check.NotNull(options, nameof(options));
            Check.NotNull(reason, nameof(reason));

            // Remains null unless some protocol returns an attempt without throwing.
            IVpnConnectionAttemptInfo? connectionAttemptInfo = default;
            var availableProtocols = await GetProtocolsToUseAsync(options).ConfigureAwait(false);

            foreach (var vpnProtocol in availableProtocols)
            {
                try
                {
                    // Set before the call, so a protocol that throws still leaves its name here.
                    ConnectionProtocolName = vpnProtocol.Name;
                    connectionAttemptInfo = await vpnProtocol
                        .CreateConnectionAttemptAsync(attemptID, options, reason).ConfigureAwait(false);
                }
                catch (VpnException vpnException)
                {
                    // Keep iterating through the protocols unless a bridge is needed.
                    if (vpnException.Message.Equals(VpnErrors.BridgeNeeded, StringComparison.OrdinalIgnoreCase))
                    {
                        // Rethrowing ends the loop, so no lower-priority protocol is tried once a
                        // bridge is reported as needed.
                        throw;
                    }

                    Logger.Error(vpnException, "{method}: failed to create connection attempt for '{protocol}'", nameof(CreateConnectionAttemptAsync), vpnProtocol.Name);
                }
                catch (Exception exception)
                {
                    // Exceptions of any other type are logged in the same way and do not stop the
                    // loop.
                    Logger.Error(exception, "{method}: failed to create connection attempt for '{protocol}'", nameof(CreateConnectionAttemptAsync), vpnProtocol.Name);
                }

                // A protocol that returns null without throwing also counts as a failure, and the
                // next one is tried.
                if (connectionAttemptInfo != null)
                {
                    break;
                }
            }

            if (connectionAttemptInfo == null)
            {
                // Reached when the candidate list is empty or every candidate failed.
                throw new VpnException(VpnErrors.ConnectionProtocolNotAvailable);
            }

            return connectionAttemptInfo;
        }

        /// <summary>Gets protocols to be used, ordered by priority.</summary>
        /// <param name="vpnOptions">the vpn options.</param>
        /// <returns>The protocols to use.</returns>
        private async Task<IReadOnlyCollection<IVpnProtocol>> GetProtocolsToUseAsync(VpnOptions vpnOptions)
        {
            Check.NotNull(vpnOptions, nameof(vpnOptions));

            // Awaits the next configuration value published for the requested virtual location.
            var protocolConfiguration = await _vpnProtocolsDiscoverer.GetObservable(vpnOptions.VirtualLocation)
                .GetNextAsync().ConfigureAwait(false);

            var sameNamesProtocolsQuery =
                from serverVpnProtocol in protocolConfiguration.Protocols
                select serverVpnProtocol.Name;

            // Materialised once, so both the Any check and the iteration below read the same list.
            var result = sameNamesProtocolsQuery.AsCollection();

            var aggregatedProtocolsByName = await GetAggregatedProtocolsByNameAsync().ConfigureAwait(false);

            IEnumerable<IVpnProtocol> GetSameNamesProtocols()
            {
                foreach (var protocolName in result)
                {
                    // Keeps the server's order and skips names with no available local protocol.
                    // Example: the server lists ["b","x","a"] and "a" and "b" are available
                    // locally, so the result is [b, a]. If no name matches, the result is empty
                    // and the caller throws ConnectionProtocolNotAvailable.
                    if (aggregatedProtocolsByName.TryGetValue(protocolName, out var vpnProtocol))
                    {
                        yield return vpnProtocol;
                    }
                }
            }

            // The fallback to every cached available protocol applies only when the server lists
            // no names at all. That fallback uses the dictionary's enumeration order.
            return result.Any()
                ? GetSameNamesProtocols().ToReadOnlyCollection()
                : aggregatedProtocolsByName.Values.ToReadOnlyCollection();
        }

        private async Task<IEnumerable<IVpnProtocol>> GetSameNamesProtocolsAsync()
        {
            // Filter out current protocol.
            var result = new List<IVpnProtocol>();
            foreach (var vpnProtocol in _protocols)
            {
                // Ordinal, case-sensitive check that leaves out anything named "auto", so this
                // protocol never tries itself.
                if (vpnProtocol.Name == Name)
                {
                    continue;
                }

                // Availability is awaited one protocol at a time, in injection order.
                if (await vpnProtocol.IsAvailable().ConfigureAwait(false))
                {
                    result.Add(vpnProtocol);
                }
            }

            return result;
        }

        private async Task<IReadOnlyDictionary<string, IVpnProtocol>> GetAggregatedProtocolsByNameAsync()
        {
            // This runs on every call, even when the cache is already filled and the result is
            // then discarded.
            var availableProtocols = await GetSameNamesProtocolsAsync().ConfigureAwait(false);
            lock (_protocolsLock)
            {
                // The cache is filled only while it is empty. Add throws on names that differ only
                // by case, because the dictionary ignores case.
                if (_aggregatedProtocolsByName.Count == 0)
                {
                    foreach (var vpnProtocol in availableProtocols)
                    {
                        _aggregatedProtocolsByName.Add(vpnProtocol.Name, vpnProtocol);
                    }
                }

                // Returns the shared dictionary itself rather than a copy, and callers read it
                // outside the lock.
                return _aggregatedProtocolsByName;
            }
        }
    }
}
