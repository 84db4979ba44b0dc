/*
 * Wraps an ITaskQueue so that each enqueued operation fails with a TimeoutException once a fixed
 * timeout has passed. Enqueue builds two runners. One forwards the work to the wrapped queue under
 * a token linked to a timeout source. The other only waits out the timeout and then throws. Both
 * runners are handed, together with the caller's token, to TaskServices.WhenAnyCancelRest, and its
 * result is returned.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;

using Foundation.Annotations;

namespace Foundation.Common.Threading
{
    public static class TaskQueueTimeoutExtensions
    {
        /// <summary>
        /// Creates a decorated task queue that throws a TimeoutException if operations exceed the specified timeout.
        /// </summary>
        /// <param name="taskQueue">The underlying task queue to decorate.</param>
        /// <param name="timeout">Maximum time allowed for each operation. 
        /// For Unlimited time use System.Threading.Timeout.InfiniteTimeSpan</param>
        /// <returns>A task queue that enforces the specified timeout on all operations.</returns>
        /// <exception cref="ArgumentNullException">Thrown when taskQueue is null.</exception>
        public static ITaskQueue WithTimeout(
            this ITaskQueue taskQueue, TimeSpan timeout)
        {
            return new TimeoutTaskQueue(taskQueue, timeout);
        }
        
        private sealed class TimeoutTaskQueue : ITaskQueue
        {
            private readonly ITaskQueue BaseQueue;
            private readonly TimeSpan OperationTimeout;
            
            public TimeoutTaskQueue(ITaskQueue baseQueue, TimeSpan timeout)
            {
                Check.NotNull(baseQueue);
                
                // For example, 30 seconds gives 30000 and passes, while zero or a negative span
                // fails. InfiniteTimeSpan is -1 ms, so it passes only through the second clause.
                // The int.MaxValue cap matches the largest finite span that
                // CancellationTokenSource and Task.Delay accept.
                var intTimeSpan = timeout.TotalMilliseconds;
                    Check.Condition(
                    ()=>(intTimeSpan > 0 && intTimeSpan <= int.MaxValue) || 
                       (timeout == Timeout.InfiniteTimeSpan),
                    nameof(timeout),
                    "Timeout must be positive and less than Int32.MaxValue in total milliseconds");
                
                BaseQueue = baseQueue;
                OperationTimeout = timeout;
            }

            public async Task<TResult> Enqueue<TResult>(
                Func<CancellationToken, Task<TResult>> taskFunc, 
                CancellationToken cancellationToken)
            {
                async Task<TResult> ExecuteWithTimeout(CancellationToken token)
                {
                    // The timeout clock starts when this runner starts, so time spent waiting
                    // inside the wrapped queue counts toward the limit.
                    using (var timeoutCts = new CancellationTokenSource(OperationTimeout))
                    using (var linkedCts = CancellationTokenSource.
                        CreateLinkedTokenSource(token, timeoutCts.Token))
                    {
                        // Only a cancellation caused by the timeout source becomes a
                        // TimeoutException. A cancellation that comes from the incoming token
                        // alone passes through unchanged.
                        try
                        {
                            return await BaseQueue.Enqueue(taskFunc, linkedCts.Token)
                                .ConfigureAwait(false);
                        }
                        catch (OperationCanceledException ex) when (
                            timeoutCts.IsCancellationRequested)
                        {
                            throw new TimeoutException(
                                GetTimeoutMessage(), ex);
                        }
                    }
                }

                async Task<TResult> ExecuteDelayAsync(CancellationToken token)
                {
                    // With InfiniteTimeSpan this delay ends only when the token is cancelled,
                    // which surfaces as a cancellation exception rather than a timeout.
                    await Task.Delay(OperationTimeout, token).ConfigureAwait(false);
                    throw new TimeoutException(GetTimeoutMessage());
                }
                
                Check.NotNull(taskFunc, nameof(taskFunc));

                var operationName = TaskQueueHelper.GetOperationName(taskFunc);
                // Uses invariant culture, so a 30-second timeout yields a message such as
                // "Operation X timed out after 00:00:30".
                string GetTimeoutMessage() => string.Format(CultureInfo.InvariantCulture,
                    "Operation {0} timed out after {1}", operationName, OperationTimeout);
                
                return await TaskServices.WhenAnyCancelRest(
                    new Func<CancellationToken, Task<TResult>>[] { ExecuteWithTimeout, ExecuteDelayAsync },
                    cancellationToken).
                    ConfigureAwait(false);
            }
        }
    }
}
