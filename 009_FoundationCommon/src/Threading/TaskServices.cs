using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Annotations;

namespace Foundation.Common.Threading
{
    /// <summary>
    /// Task helpers that the framework lacks.
    /// </summary>
    public static class TaskServices
    {
        public static Task CompletedTask => Task.CompletedTask;

        /// <summary>
        /// Starts every function under one linked token; the first to finish gives the result, and the rest are cancelled.
        /// </summary>
        public static async Task<TResult> WhenAnyCancelRest<TResult>(Func<CancellationToken, Task<TResult>>[] functions, CancellationToken cancellationToken)
        {
            Check.NotNull(functions, nameof(functions));

            using (var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
            {
                var tasks = functions.Select(function => function(cts.Token)).ToArray();
                var first = await Task.WhenAny(tasks).ConfigureAwait(false);
                cts.Cancel();
                foreach (var task in tasks)
                    task.IgnoreFault();
                return await first.ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Completes on the first event whose arguments meet <paramref name="predicate"/>; cancelling the token ends the wait with <see cref="OperationCanceledException"/>.
        /// </summary>
        public static async Task<TArgs> WaitForEventAsync<TArgs>(Action<EventHandler<TArgs>> subscribe, Action<EventHandler<TArgs>> unsubscribe, Func<TArgs, bool> predicate, CancellationToken cancellationToken)
        {
            var tcs = new TaskCompletionSource<TArgs>(TaskCreationOptions.RunContinuationsAsynchronously);
            EventHandler<TArgs> handler = (sender, args) =>
            {
                if (predicate(args))
                    tcs.TrySetResult(args);
            };

            subscribe(handler);
            try
            {
                using (cancellationToken.Register(() => tcs.TrySetCanceled(cancellationToken)))
                    return await tcs.Task.ConfigureAwait(false);
            }
            finally
            {
                unsubscribe(handler);
            }
        }

        /// <summary>
        /// Completes on the first event; cancelling the token ends the wait with <see cref="OperationCanceledException"/>.
        /// </summary>
        public static Task<TArgs> WaitForEventAsync<TArgs>(Action<EventHandler<TArgs>> subscribe, Action<EventHandler<TArgs>> unsubscribe, CancellationToken cancellationToken)
        {
            return WaitForEventAsync(subscribe, unsubscribe, args => true, cancellationToken);
        }

        /// <summary>
        /// Completes on the first event; cancelling the token ends the wait with <see cref="OperationCanceledException"/>.
        /// </summary>
        public static Task WaitForEventAsync(Action<EventHandler> subscribe, Action<EventHandler> unsubscribe, CancellationToken cancellationToken)
        {
            return WaitForEventAsync<EventArgs>(
                handler => subscribe(handler.Invoke),
                handler => unsubscribe(handler.Invoke),
                cancellationToken);
        }

        /// <summary>
        /// A task that completes once <paramref name="cancellationToken"/> is cancelled.
        /// </summary>
        public static Task WhenCancelled(CancellationToken cancellationToken)
        {
            var tcs = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            cancellationToken.Register(() => tcs.TrySetResult(true));
            return tcs.Task;
        }

        /// <summary>
        /// Polls <paramref name="condition"/> until it holds (true) or <paramref name="timeout"/> passes (false).
        /// </summary>
        public static async Task<bool> WaitUntil(Func<bool> condition, TimeSpan timeout)
        {
            Check.NotNull(condition, nameof(condition));

            var deadline = DateTime.UtcNow + timeout;
            while (!condition())
            {
                if (DateTime.UtcNow >= deadline)
                    return false;
                await Task.Delay(100).ConfigureAwait(false);
            }
            return true;
        }
    }
}
