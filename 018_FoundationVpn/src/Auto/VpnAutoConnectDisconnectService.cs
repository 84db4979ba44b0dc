/*
 * Decides, for each trigger event, whether to disconnect, connect or reconnect the VPN by
 * evaluating the injected condition sets and passing the chosen action to an executor. Initialize
 * subscribes to every trigger and starts it. Each raised event is handed to an owned task queue
 * that applies a two-minute timeout, so the handler itself returns at once. The queued work checks
 * disconnect, then connect, then reconnect, and runs only the first action whose rule passes.
 * Dispose stops the triggers, unsubscribes from them and releases the queue handle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Common;
using Foundation.Common.Extensions;
using Foundation.Common.Threading;
using Foundation.Composition;
using Foundation.Vpn.Auto.Connect;
using Foundation.Vpn.Auto.Disconnect;
using Foundation.Vpn.Auto.Reconnect;
using Foundation.Vpn.Auto.Triggers;
using Foundation.Annotations;

namespace Foundation.Vpn.Auto
{
    internal sealed class VpnAutoConnectDisconnectService : IContainerScopeService
    {
        private readonly IEnumerable<IVpnAutoConnectDisconnectTrigger> autoConnectDisconnectTriggers;
        private readonly IEnumerable<IVpnAutoConnectCondition> autoConnectConditions;
        private readonly IEnumerable<IVpnAutoReconnectCondition> autoReconnectConditions;
        private readonly IEnumerable<IVpnAutoDisconnectCondition> autoDisconnectConditions;
        private readonly IVpnAutoConnectDisconnectExecutor autoConnectDisconnectExecutor;
        private readonly ITaskQueue taskQueue;
        /// <summary>
        /// Handle produced by OwnLifetime together with the wrapped queue; both Dispose and
        /// DisposeAsync release it.
        /// </summary>
        private readonly IAsyncDisposable taskQueueReference;

        public VpnAutoConnectDisconnectService(IEnumerable<IVpnAutoConnectDisconnectTrigger> autoConnectDisconnectTriggers,
                                                 IEnumerable<IVpnAutoConnectCondition> autoConnectConditions,
                                                 IEnumerable<IVpnAutoReconnectCondition> autoReconnectConditions,
                                                 IEnumerable<IVpnAutoDisconnectCondition> autoDisconnectConditions,
                                                 IVpnAutoConnectDisconnectExecutor autoConnectDisconnectExecutor,
                                                 ITaskQueue taskQueue)
        {
            this.autoConnectDisconnectTriggers = Check.NotNull(autoConnectDisconnectTriggers, nameof(autoConnectDisconnectTriggers));
            this.autoConnectConditions = Check.NotNull(autoConnectConditions, nameof(autoConnectConditions));
            this.autoReconnectConditions = Check.NotNull(autoReconnectConditions, nameof(autoReconnectConditions));
            this.autoDisconnectConditions = Check.NotNull(autoDisconnectConditions, nameof(autoDisconnectConditions));
            this.autoConnectDisconnectExecutor = Check.NotNull(autoConnectDisconnectExecutor, nameof(autoConnectDisconnectExecutor));
            // Unlike the other arguments, the queue goes through no Check.NotNull call; it is
            // wrapped so that queued evaluations get a two-minute timeout.
            this.taskQueue = taskQueue.OwnLifetime(out taskQueueReference).WithTimeout(TimeSpan.FromMinutes(2));
        }

        public void Initialize()
        {
            foreach (var autoConnectDisconnectTrigger in autoConnectDisconnectTriggers)
            {
                // Subscribing before Initialize means an event raised while the trigger starts up
                // is already routed to the queue.
                autoConnectDisconnectTrigger.TriggerAutoConnectDisconnect += AutoConnectDisconnectTrigger_TriggerAutoConnectDisconnect;
                autoConnectDisconnectTrigger.Initialize();
            }
        }

        public void Dispose()
        {
            foreach (var autoConnectDisconnectTrigger in autoConnectDisconnectTriggers)
            {
                // Teardown mirrors Initialize in reverse: each trigger is stopped first and then
                // unsubscribed.
                autoConnectDisconnectTrigger.Cleanup();
                autoConnectDisconnectTrigger.TriggerAutoConnectDisconnect -= AutoConnectDisconnectTrigger_TriggerAutoConnectDisconnect;
            }
            Disposable.TryDispose(taskQueueReference);
        }

        public async ValueTask DisposeAsync()
        {
            // The queue handle is disposed asynchronously first, and the synchronous trigger
            // teardown follows.
            await taskQueueReference.DisposeAsync();
            Dispose();
        }

        private void AutoConnectDisconnectTrigger_TriggerAutoConnectDisconnect(object? sender, TriggerConnectDisconnectEventArgs e)
        {
            // The event arguments are captured, and evaluation runs later on the queue with the
            // token the queue supplies.
            taskQueue.Enqueue(token => OnTriggerAutoConnectDisconnect(e, token));
        }

        private async Task OnTriggerAutoConnectDisconnect(TriggerConnectDisconnectEventArgs e, CancellationToken token)
        {
            // The results are gathered once and then queried three times below: two filters and a
            // First lookup.
            var disconnectConditions = autoDisconnectConditions
                                       .Select(c => c.CanDisconnect(e.Source))
                                       .ToReadOnlyCollection();

            // The rule requires every non-innermost result to pass and at least one innermost
            // result to pass. For example, non-innermost {true, true} with innermost {false, true}
            // passes. With no innermost conditions, Any is false and the rule never passes. With
            // no non-innermost conditions, All is vacuously true.
            if (disconnectConditions.Where(c => !c.IsInnermost)
                                    .All(c => c.Result) &&
                disconnectConditions.Where(c => c.IsInnermost)
                                    .Any(c => c.Result))
            {
                // The reason comes from the first result in condition order whose Reason is set,
                // even if that result failed. First throws InvalidOperationException when no
                // result carries a reason.
                var reason = disconnectConditions.First(c => c.Reason is not null).Reason!;
                await autoConnectDisconnectExecutor.ExecuteDisconnectAsync(reason, token)
                                                   .ConfigureAwait(false);
                // Returning here gives disconnect priority: connect and reconnect are not
                // evaluated at all.
                return;
            }

            // Connect conditions are only evaluated after the disconnect rule has failed, using
            // the same all/any rule.
            var connectConditions = autoConnectConditions
                                    .Select(c => c.CanConnect(e.Source))
                                    .ToReadOnlyCollection();

            if (connectConditions.Where(c => !c.IsInnermost)
                                 .All(c => c.Result) &&
                connectConditions.Where(c => c.IsInnermost)
                                 .Any(c => c.Result))
            {
                var reason = connectConditions.First(c => c.Reason is not null).Reason!;
                await autoConnectDisconnectExecutor.ExecuteConnectAsync(reason, token)
                                                   .ConfigureAwait(false);
                return;
            }

            // Reconnect is checked last; if this rule also fails, the event causes no action.
            var reconnectConditions = autoReconnectConditions
                                      .Select(c => c.CanReconnect(e.Source))
                                      .ToReadOnlyCollection();

            if (reconnectConditions.Where(c => !c.IsInnermost)
                                   .All(c => c.Result) &&
                reconnectConditions.Where(c => c.IsInnermost)
                                   .Any(c => c.Result))
            {
                var reason = reconnectConditions.First(c => c.Reason is not null).Reason!;
                await autoConnectDisconnectExecutor.ExecuteReconnectAsync(reason, token)
                                                   .ConfigureAwait(false);
            }
        }
    }
}
