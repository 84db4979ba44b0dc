/*
 * Wraps an ITaskQueue so that every operation enqueued through it can also be cancelled by a fixed
 * scope token. Enqueue merges the caller's token with the scope token and passes the merged token
 * to the inner queue, which does the actual work.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Annotations;

// ReSharper disable once CheckNamespace

namespace Foundation.Common.Threading
{
    public static class TaskQueueScopeExtensions
    {
        public static ITaskQueue CreateCancellationScope(
            [NotNull] this ITaskQueue taskQueue,
            CancellationToken scopeToken)
        {
            return new TaskQueueScopeImpl(taskQueue, scopeToken);
        }

        private sealed class TaskQueueScopeImpl : ITaskQueue
        {
            private readonly ITaskQueue _innerTaskQueue;
            private readonly CancellationToken _scopeToken;

            public TaskQueueScopeImpl(
                [NotNull] ITaskQueue innerTaskQueue,
                CancellationToken scopeToken)
            {
                Check.NotNull(innerTaskQueue, nameof(innerTaskQueue));

                _innerTaskQueue = innerTaskQueue;
                _scopeToken = scopeToken;
            }

            public async Task<T> Enqueue<T>(
                [NotNull] Func<CancellationToken, Task<T>> taskFunc,
                CancellationToken cancellationToken)
            {
                // The linked token is cancelled as soon as either the caller's token or the scope
                // token is cancelled.
                CancellationTokenSource linkedTokenSource =
                    CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, _scopeToken);

                try
                {
                    return await _innerTaskQueue
                        .Enqueue(taskFunc, linkedTokenSource.Token)
                        .ConfigureAwait(false);
                }
                finally
                {
                    // Disposal happens only after the inner Enqueue has finished, so the linked
                    // token stays usable while the operation runs. Disposing also removes its
                    // registrations from both parent tokens.
                    linkedTokenSource?.Dispose();
                }
            }
        }
    }
}
