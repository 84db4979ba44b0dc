/*
 * Lets callers asynchronously await the Security Center service running, finishing at once if it
 * already is.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.Common.Threading;

namespace Foundation.Common.SecurityCenter
{
    [PublicAPI]
    public static class WscServiceStateProviderExtensions
    {
        [PublicAPI]
        public static async Task WaitIsRunningAsync(this IWscServiceStateProvider serviceStateProvider,
            CancellationToken token)
        {
            Check.NotNull(serviceStateProvider, nameof(serviceStateProvider));
            using (var cts = new CancellationTokenSource())
            using (var tokenSource = CancellationTokenSource.CreateLinkedTokenSource(token, cts.Token))
            {
                // Subscribing before reading IsRunning avoids missing a change that happens
                // between the check and the subscription.
                var task = TaskServices.WaitForEventAsync<ValueEventArgs<bool>>(
                    handler => serviceStateProvider.IsRunningChanged += handler,
                    handler => serviceStateProvider.IsRunningChanged -= handler, args => args.Value, tokenSource.Token);

                // When already running, cancelling the private source ends the wait through the
                // linked token.
                if (serviceStateProvider.IsRunning)
                    cts.Cancel();

                try
                {
                    // Cancellation is swallowed only when the private source was cancelled;
                    // otherwise cancellation of the caller's token propagates.
                    await task.ConfigureAwait(false);
                }
                catch (OperationCanceledException) when (cts.IsCancellationRequested)
                {
                }
            }
        }
    }
}
