using System;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Annotations;

namespace Foundation.Common.Threading
{
    #region Throttling

    /// <summary>
    /// TaskQueue Decorator that allows to throttle requests that
    /// are queued within a defined timeframe.
    /// Any further task calls within the throttle interval
    /// are cancelled.
    /// </summary>
    public static class TaskQueueThrottlingExtensions
    {
        /// <summary>
        /// Create a task queue decorator that throttles incoming tasks
        /// within a configurable throttle interval.
        /// </summary>
        public static ITaskQueue CreateThrottleable(this ITaskQueue taskQueue, TimeSpan throttleInterval)
        {
            return new ThrottlableTaskQueue(taskQueue, throttleInterval);
        }

        private sealed class ThrottlableTaskQueue : ITaskQueue
        {
            private readonly TimeSpan _throttleInterval;
            private readonly ITaskQueue _taskQueue;

            private readonly object _lock = new object();
            private DateTimeOffset _blockUntil;

            public ThrottlableTaskQueue(ITaskQueue queue, TimeSpan throttleInterval)
            {
                Check.NotNull(queue, nameof(queue));

                _taskQueue = queue;
                _throttleInterval = throttleInterval;
            }

            public async Task<T> Enqueue<T>(Func<CancellationToken, Task<T>> taskFunc, CancellationToken cancellationToken)
            {
                Task<T> destinationTask;

                lock (_lock)
                {
                    // The timestamp is refreshed on every call, rejected ones included, so a
                    // steady burst keeps being cancelled until a full interval passes with no
                    // call. With a 500 ms interval, calls at 0, 300 and 600 ms let only the first
                    // through.
                    if ((_blockUntil + _throttleInterval) > DateTimeOffset.Now)
                    {
                        // A rejected job never reaches the inner queue; its caller gets an already
                        // cancelled task.
                        destinationTask = Task.FromCanceled<T>(new CancellationToken(canceled: true));
                    }
                    else
                    {
                        // Enqueuing inside the lock keeps the time check and the hand-off atomic,
                        // so two racing calls cannot both pass.
                        destinationTask = _taskQueue.Enqueue(taskFunc, cancellationToken);
                    }

                    _blockUntil = DateTimeOffset.Now;
                }


                return await destinationTask
                    .ConfigureAwait(false);
            }
        }

        #endregion
    }
}
