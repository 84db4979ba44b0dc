/*
 * Wraps a task queue so that only one enqueued task is in flight at a time. While a task is still
 * running, further Enqueue calls are not queued but complete as cancelled. A counter shared by all
 * calls on the wrapper, raised on entry and lowered in finally, decides which call goes through.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Annotations;

namespace Foundation.Common.Threading;

public static class TaskQueueSingleTaskExtensions
{
    public static ITaskQueue CreateSingle(this ITaskQueue taskQueue)
    {
        return new Impl(taskQueue);
    }

    private sealed class Impl : ITaskQueue
    {
        private readonly ITaskQueue _taskQueue;
        private          int        _enqueueCounter;

        public Impl([NotNull] ITaskQueue taskQueue)
        {
            Check.NotNull(taskQueue, nameof(taskQueue));
            _taskQueue = taskQueue;
        }

        public async Task<T> Enqueue<T>(
            Func<CancellationToken, Task<T>> taskFunc,
            CancellationToken                 cancellationToken)
        {
            // Example: the first call raises the counter from 0 to 1 and runs. A concurrent second
            // call sees 2 and is rejected. Both calls decrement, so once the first finishes, the
            // next call sees 1 again.
            var isFirst = Interlocked.Increment(ref _enqueueCounter) == 1;

            try
            {
                if (!isFirst)
                {
                    // Awaiting an already cancelled task throws OperationCanceledException to the
                    // caller, and finally still undoes this call's increment.
                    return await Task.FromCanceled<T>(
                            new CancellationToken(true))
                        .ConfigureAwait(false);
                }

                return await _taskQueue.Enqueue(taskFunc, cancellationToken)
                    .ConfigureAwait(false);
            }
            finally
            {
                Interlocked.Decrement(ref _enqueueCounter);
            }
        }
    }
}
