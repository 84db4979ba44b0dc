/*
 * Collects service discovery configuration queries that failed. When network traffic becomes
 * diverted, it waits a default delay and resubmits all of them with a diversion-related reason.
 * Failure events add queries to a concurrent bag, and the retry runs as queued work rather than
 * inside the event handler. Initialize subscribes to both events, and DisposeAsync disposes the
 * queue before unsubscribing.
 */
using System.Collections.Concurrent;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Extensions;
using Foundation.Common.Threading;
using Foundation.Composition;
using Foundation.Sdk;
using Foundation.ServiceDiscovery;
using Foundation.Vpn.Networking;

namespace Foundation.Vpn.Internal;

internal sealed class ServiceDiscoveryScheduler : IContainerScopeService, IAsyncDisposable, IDisposable {
    private static readonly Reason DiversionSwitchReason = new("Network traffic diversion switch-off");

    private readonly IServiceDiscoveryEvents serviceDiscoveryEvents;
    private readonly IServiceDiscoveryControls serviceDiscoveryControls;
    private readonly INetworkStateAwareness networkStateAwareness;
    /// <summary>
    /// Filled by the failure handler and drained by GetRecoveryQueries. The concurrent bag allows
    /// adds and takes from different threads and keeps no order.
    /// </summary>
    private readonly ConcurrentBag<SectionParametersQuery> failedQueries;
    private readonly TaskQueue queue;

    public ServiceDiscoveryScheduler(
        IServiceDiscoveryEvents serviceDiscoveryEvents,
        IServiceDiscoveryControls serviceDiscoveryControls,
        INetworkStateAwareness networkStateAwareness
    ) {
        this.serviceDiscoveryEvents = serviceDiscoveryEvents;
        this.serviceDiscoveryControls = serviceDiscoveryControls;
        this.networkStateAwareness = networkStateAwareness;

        failedQueries = new ConcurrentBag<SectionParametersQuery>();
        queue = new TaskQueue();
    }

    public void Initialize() {
        serviceDiscoveryEvents.ConfigurationQueryFailed += OnConfigurationQueryFailed;
        networkStateAwareness.IsTrafficDivertedChanged += OnIsTrafficDivertedChanged;
    }

    public async ValueTask DisposeAsync() {
        await queue.DisposeAsync().ConfigureAwait(false);
        Dispose();
    }

    public void Dispose() {
        serviceDiscoveryEvents.ConfigurationQueryFailed -= OnConfigurationQueryFailed;
        networkStateAwareness.IsTrafficDivertedChanged -= OnIsTrafficDivertedChanged;
    }

    /// <summary>
    /// Lazily drains the bag: each query taken is removed and yielded as a copy with only its
    /// Reason replaced. An empty bag yields nothing.
    /// </summary>
    private IEnumerable<SectionParametersQuery> GetRecoveryQueries() {
        while (failedQueries.TryTake(out var query)) {
            yield return query with { Reason = DiversionSwitchReason };
        }
    }

    private void OnConfigurationQueryFailed(object? c, ValueEventArgs<IReadOnlyCollection<SectionParametersQuery>> e) {
        foreach (var query in e.Value) {
            failedQueries.Add(query);
        }
    }

    private void OnIsTrafficDivertedChanged(object? sender, ValueEventArgs<bool> c) {
        // Only a switch to diverted (true) schedules a retry. A switch back does nothing, and
        // failed queries keep collecting until the next switch to true.
        if (c.Value) {
            queue.Enqueue(async cancellationToken => {
                await Task
                    .Delay(SdkDefaults.WaitAfterTrafficDiverted, cancellationToken)
                    .ConfigureAwait(false);

                // Nothing is drained until the lazy sequence is enumerated here, after the delay,
                // so queries that failed during the wait are included. With no failures, an empty
                // collection is still requested.
                serviceDiscoveryControls.RequestSectionsUpdate(GetRecoveryQueries().ToReadOnlyCollection());
            });
        }
    }
}
