/*
 * Collects section metadata per VPN location and queries the discovery source for it once traffic
 * is diverted. Schedule merges item sets into a concurrent pending map. When the network state's
 * diverted flag becomes true, a background pass over that map starts. When the flag becomes false,
 * any running pass is cancelled and a new cancellation source is swapped in. Initialize must run
 * after NetworkStateAwareness is set and before any flag change, since it creates the first
 * cancellation source.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Immutable;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Foundation;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Diagnostics;
using Foundation.Common.Threading;
using Foundation.Extensions;
using Foundation.Vpn.Common;
using Foundation.Vpn.Networking;
using Foundation.Vpn.Sdk;
using Foundation.Vpn.Sdk.IoC;
using NLog;

namespace Foundation.Vpn.ServiceDiscovery.Internal.Providers.Cache {
#region Type DiscoveryScheduler

    internal sealed class DiscoveryScheduler : IServiceControls, IDiscoveryScheduler {
    #region Constructors

        public DiscoveryScheduler() {
            _pending = new ConcurrentDictionary<VpnLocation, IImmutableSet<SectionMetadata>>();
            // Guards only the replacement of _cancellationTokenSource: readers take the token
            // under a read lock, and ResetCancellation swaps the source under a write lock.
            _lock = new ReaderWriterLockSlim();
        }

        static DiscoveryScheduler() => Logger = LogManager.GetCurrentClassLogger();

    #endregion

    #region Constants & Statics

        private static readonly ILogger Logger;

    #endregion

    #region Properties

        internal INetworkStateAwareness NetworkStateAwareness {
            get => _networkStateAwareness;
            [Externally]
            set => _networkStateAwareness = value;
        }

        /// <summary>
        /// IServiceDiscoverySource is resolved from this registry each time a pass starts, so it
        /// must be set before traffic is first diverted.
        /// </summary>
        internal IServiceRegistry ServiceRegistry {
            get => _serviceRegistry;
            [Externally]
            set => _serviceRegistry = value;
        }

        /// <summary>
        /// The read lock keeps a caller from reading the source while ResetCancellation swaps it.
        /// The token returned belongs to whichever source is current at that moment, and a later
        /// reset cancels it.
        /// </summary>
        private CancellationToken CancellationToken {
            get {
                _lock.EnterReadLock();
                try {
                    return _cancellationTokenSource.Token;
                }
                finally {
                    _lock.ExitReadLock();
                }
            }
        }

    #endregion

    #region Fields

        /// <summary>
        /// Holds, for each location, the union of every set scheduled for it; an entry leaves only
        /// when ProcessPendingAsync finishes its query.
        /// </summary>
        private readonly ConcurrentDictionary<VpnLocation, IImmutableSet<SectionMetadata>> _pending;
        private readonly ReaderWriterLockSlim _lock;
        private CancellationTokenSource _cancellationTokenSource;
        private INetworkStateAwareness _networkStateAwareness;
        private IServiceRegistry _serviceRegistry;

    #endregion

    #region Methods

        /// <summary>
        /// Walks a live view of _pending: ConcurrentDictionary enumeration tolerates concurrent
        /// Schedule calls, so locations added during the pass may or may not be visited.
        /// </summary>
        private async Task ProcessPendingAsync(CancellationToken token) {
            Logger.Trace(UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(195962));
            await ContextEx.SwitchToThreadPool();
            var source = ServiceRegistry.GetInstance<IServiceDiscoverySource>();
            foreach ((var location, var set) in _pending) {
                if (!token.CanBeCanceled) {
                    break;
                }

                try {
                    await source.QuerySections(location, set, token);
                    // A location is dropped only after its query completes without throwing, and
                    // only if no items were merged in meanwhile. A location whose query fails, or
                    // that got new items, stays pending for the next time traffic is diverted.
                    ((ICollection<KeyValuePair<VpnLocation, IImmutableSet<SectionMetadata>>>)_pending).Remove(new KeyValuePair<VpnLocation, IImmutableSet<SectionMetadata>>(location, set));
                }
                catch (OperationCanceledException ex) when (ex.CancellationToken == token) {
                    // Cancellation by this pass's own token ends the whole pass; any other
                    // exception from QuerySections escapes the loop to the event handler.
                    Logger.Trace(UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(196010));
                    break;
                }
            }
        }

    #endregion

    #region Events

        private async void HandleNetworkStateAwarenessIsTrafficDivertedChanged(object sender, ValueEventArgs<bool> args) {
            // False means diversion ended: cancel any running pass and arm a fresh source for the
            // next one.
            if (args.Value is false) {
                ResetCancellation();
                return;
            }

            await ContextEx.SwitchToThreadPool();
            // Captured once so that Task.Run, the pass and the exception filters all use the same
            // token, even if ResetCancellation replaces the source meanwhile.
            var token = CancellationToken;
            try { await Task.Run(() => ProcessPendingAsync(token), token); }
            catch (OperationCanceledException ex) when (ex.CancellationToken == token) {
                Logger.Trace(UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(196010));
            }
            catch (ServiceDiscoveryException e) {
                // Discovery failures are logged and swallowed; the failing location and any not
                // yet visited stay in _pending.
                Logger.Error(e, UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(196060), UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(196150));
            }
            catch(Exception e) {
                // The handler has already returned to the event raiser at its first await, so this
                // rethrow cannot reach the code that raised the event.
                ExceptionPolicy.ReportException(e);
                throw;
            }
        }

    #endregion

    #region IDiscoveryScheduler

        public void Schedule(VpnLocation virtualLocation, IReadOnlyCollection<SectionMetadata> items) {
            Check.NotNull(virtualLocation, UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(7532));
            Check.NotNull(items, UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(7566));
            // Example: scheduling {A,B} and then {B,C} for one location leaves {A,B,C}.
            // KeyComparer decides which items count as the same, so a repeated key is kept once.
            var newItems = ImmutableHashSet.ToImmutableHashSet(items, SectionMetadata.KeyComparer);
            var merged = _pending.AddOrUpdate(virtualLocation, newItems, (location, existing) => existing.Union(newItems));
            if(Logger.IsTraceEnabled) {
                Logger.Debug(CultureInfo.InvariantCulture, UY3BiEArlp6B4GPt9k.nCP5vtxT3QjsSeuiK3.xuCtsHmOK(7580), merged.Select(x => x.Key).Format('\''), virtualLocation);
            }
        }

    #endregion

    #region IServiceControls

        /// <summary>
        /// Cancels any running pass before the source and the lock are disposed; with dispose true,
        /// ResetCancellation creates no replacement.
        /// </summary>
        public void Dispose() {
            ResetCancellation(dispose: true);
            _lock.Dispose();
        }

        public void Initialize() {
            // Must run before any flag change, since ResetCancellation and the CancellationToken
            // property both use this source.
            _cancellationTokenSource = new CancellationTokenSource();
            NetworkStateAwareness.IsTrafficDivertedChanged += HandleNetworkStateAwarenessIsTrafficDivertedChanged;
        }

        private void ResetCancellation(bool dispose = false) {
            // Only one thread can hold the upgradeable lock, so two resets cannot interleave.
            // Token readers holding read locks are not blocked while the old source is cancelled.
            _lock.EnterUpgradeableReadLock();
            try {
                _cancellationTokenSource.Cancel();
                if(dispose) {
                    _cancellationTokenSource.Dispose();
                    return;
                }

                // Waits for current readers to leave, then swaps in the new source; any token read
                // after this comes from the uncancelled source.
                _lock.EnterWriteLock();
                try {
                    _cancellationTokenSource = new CancellationTokenSource();
                }
                finally {
                    _lock.ExitWriteLock();
                }
            }
            finally {
                _lock.ExitUpgradeableReadLock();
            }
        }

    #endregion
    }

#endregion
}
