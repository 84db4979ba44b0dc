namespace Foundation.Common.Threading
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Provides helpful methods for handling and coping with the complexities of Task and Task-Based
    /// asynchronous functionality.
    /// </summary>
    public static class TaskExtensions
    {
        /// <summary>
        /// Ignores Fault.
        /// </summary>
        /// <typeparam name="T">Task return type.</typeparam>
        /// <param name="task">The task.</param>
        /// <returns>Returns Task.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Task<T> IgnoreFault<T>(this Task<T> task)
        {
            // Reading Exception on a task that has already finished marks any fault as observed,
            // so the finalizer never reports it as an unobserved task exception.
            Guard.ThrowIfNullArgument(task, nameof(task));
            if (task.IsCompleted)
            {
                // ReSharper disable once UnusedVariable
                AggregateException ex = task.Exception;
            }
            else
            {
                // For a task still running, the continuation reads Exception once the task faults,
                // which observes it. Canceled or successful tasks carry no fault, so those
                // outcomes skip the continuation.
                task.ContinueWith(
                        t => t.Exception,
                        TaskContinuationOptions.NotOnRanToCompletion | TaskContinuationOptions.NotOnCanceled | TaskContinuationOptions.ExecuteSynchronously);
            }

            // The same task is returned, so callers can still await it and see its fault. Only the
            // unobserved-exception report is suppressed.
            return task;
        }

        /// <summary>
        /// Ignores Fault.
        /// </summary>
        /// <param name="task">The task.</param>
        /// <returns>Returns Task.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Task IgnoreFault(this Task task)
        {
            Guard.ThrowIfNullArgument(task, nameof(task));

            if (task.IsCompleted)
            {
                // ReSharper disable once UnusedVariable
                AggregateException ex = task.Exception;
            }
            else
            {
                task.ContinueWith(
                        t => t.Exception,
                        TaskContinuationOptions.NotOnRanToCompletion | TaskContinuationOptions.NotOnCanceled | TaskContinuationOptions.ExecuteSynchronously);
            }

            return task;
        }

        /// <summary>
        /// Swallow Exception. No exception handling required.
        /// </summary>
        /// <typeparam name="T">Task return type.</typeparam>
        /// <param name="task">The task.</param>
        /// <returns>Returns Task.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Task<T> SwallowException<T>(this Task<T> task)
        {
            Guard.ThrowIfNullArgument(task, nameof(task));

            // Unlike IgnoreFault, this always attaches a continuation, even to a task that has
            // already completed. It then runs at once and observes any fault.
            task.ContinueWith(
                    t => t.Exception,
                    TaskContinuationOptions.NotOnRanToCompletion | TaskContinuationOptions.NotOnCanceled | TaskContinuationOptions.ExecuteSynchronously);

            // The original task is returned, so awaiting it still rethrows. Only the
            // unobserved-exception report is suppressed.
            return task;
        }

        /// <summary>
        /// Swallow Exception. No exception handling required.
        /// </summary>
        /// <param name="task">The task.</param>
        /// <returns>Returns Task.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Task SwallowException(this Task task)
        {
            Guard.ThrowIfNullArgument(task, nameof(task));

            task.ContinueWith(
                    t => t.Exception,
                    TaskContinuationOptions.NotOnRanToCompletion | TaskContinuationOptions.NotOnCanceled | TaskContinuationOptions.ExecuteSynchronously);

            return task;
        }

        /// <summary>
        /// Timeout with action.
        /// </summary>
        /// <typeparam name="T">Task return type.</typeparam>
        /// <param name="task">The task.</param>
        /// <param name="dueTime">Timeout time.</param>
        /// <returns>Returns Task.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Task<T> TimeoutAfter<T>(this Task<T> task, TimeSpan dueTime)
        {
            Guard.ThrowIfNullArgument(task, nameof(task));

            // total number of milliseconds before timeout
            long totalMilliseconds = (long)dueTime.TotalMilliseconds;

            // check delay before to avoid exception
            if (totalMilliseconds < -1L || totalMilliseconds > int.MaxValue)
            {
                // -1 means no time limit; the upper bound is the largest millisecond delay a timer
                // accepts. The cast truncates, so 1.5 s becomes 1500 and 0.9 ms becomes 0, which
                // can time out almost immediately.
                throw new ArgumentOutOfRangeException(nameof(dueTime), @"The dueTime parameter must represent a value between -1 and Int32.MaxValue inclusive.");
            }

            // result/exception state holder
            var tcs = new TaskCompletionSource<T>();
            var cts = new CancellationTokenSource();

            // Whichever of the two tasks finishes first decides the outcome. The continuation runs
            // once, for that first task only.
            Task.Factory.ContinueWhenAny(new Task[] { task, TaskServices.Delay(dueTime, cts.Token) }, delegate(Task antecedent)
            {
                // A fault or cancellation of the wrapped task counts as finishing first. It is
                // copied as-is rather than turned into a timeout.
                if (ReferenceEquals(antecedent, task))
                {
                    // task has completed first! cancel timer and use the same result/exception for the timeout task
                    cts.Cancel();
                    // Cancelling the delay before copying the outcome stops the timer from
                    // outliving the operation it was guarding.
                    tcs.TrySetFromTask(task);
                }
                else
                {
                    // timer has completed first! sets the timeout exception
                    tcs.TrySetException(new TimeoutException());
                }
            });

            // The wrapped task keeps running after a timeout. Only the returned task reports
            // TimeoutException, and the wrapped task's later outcome is discarded.
            return tcs.Task;
        }

        /// <summary>
        /// Timeout with action.
        /// </summary>
        /// <param name="task">The task.</param>
        /// <param name="dueTime">Timeout time.</param>
        /// <returns>Returns Task.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Task TimeoutAfter(this Task task, TimeSpan dueTime)
        {
            Guard.ThrowIfNullArgument(task, nameof(task));

            // total number of milliseconds before timeout
            long totalMilliseconds = (long)dueTime.TotalMilliseconds;

            // check delay before to avoid exception
            if (totalMilliseconds < -1L || totalMilliseconds > int.MaxValue)
            {
                throw new ArgumentOutOfRangeException(nameof(dueTime), @"The dueTime parameter must represent a value between -1 and Int32.MaxValue inclusive.");
            }

            // result/exception state holder
            var tcs = new TaskCompletionSource<object>();
            var cts = new CancellationTokenSource();

            Task.Factory.ContinueWhenAny(new Task[] { task, TaskServices.Delay(dueTime, cts.Token) }, delegate(Task antecedent)
            {
                if (ReferenceEquals(antecedent, task))
                {
                    // task has completed first! cancel timer and use the same result/exception for the timeout task
                    cts.Cancel();
                    // The non-generic task has no value, so a successful run completes the
                    // returned task with null.
                    tcs.TrySetFromTask(task, null);
                }
                else
                {
                    // timer has completed first! sets the timeout exception
                    tcs.TrySetException(new TimeoutException());
                }
            });

            return tcs.Task;
        }

        /// <summary>
        /// Swallows the errors from  <see cref="System.Threading.Tasks.TaskExtensions.Unwrap{T}(Task{Task{T}})"/>.
        /// </summary>
        /// <typeparam name="T">Task return type.</typeparam>
        /// <param name="task">The task.</param>
        /// <returns>Returns Task.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Task<T> UnwrapSilently<T>(this Task<Task<T>> task)
        {
            Guard.ThrowIfNullArgument(task, nameof(task));

            // Unwrap yields a task that follows the inner task's outcome. Observing its fault
            // keeps a failing inner operation from being reported as unobserved.
            return task.Unwrap().SwallowException();
        }

        /// <summary>
        /// Swallows the errors from <see cref="System.Threading.Tasks.TaskExtensions.Unwrap(Task{Task})"/>.
        /// </summary>
        /// <param name="task">The task.</param>
        /// <returns>Returns Task.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Task UnwrapSilently(this Task<Task> task)
        {
            Guard.ThrowIfNullArgument(task, nameof(task));

            return task.Unwrap().SwallowException();
        }

        /// <summary>
        /// Set the task result from another task.
        /// </summary>
        /// <typeparam name="TResult">Task result type.</typeparam>
        /// <param name="source">The source task.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool TrySetFromTask<TResult>(this TaskCompletionSource<TResult> me, Task<TResult> source)
        {
            Guard.ThrowIfNullArgument(me, nameof(me));
            Guard.ThrowIfNullArgument(source, nameof(source));

            // Copying requires a final status. A running source would give no outcome to copy, so
            // it is rejected instead of silently leaving the target unset.
            if (!source.IsCompleted)
            {
                throw new InvalidOperationException("The antecedent task is not complete.");
            }

            var isCompleted = false;
            // Any status other than the three final ones is impossible here because of the
            // IsCompleted check, so the result then stays false.
            switch (source.Status)
            {
                case TaskStatus.Canceled:
                    // Returns false instead of throwing when the target was already completed, for
                    // example by a timeout that won the race.
                    isCompleted = me.TrySetCanceled();
                    break;

                case TaskStatus.Faulted:
                    // The inner exceptions are passed on rather than the AggregateException
                    // itself, so awaiting the target rethrows the original first exception and no
                    // nested aggregate appears.
                    isCompleted = me.TrySetException(source.Exception.InnerExceptions);
                    break;

                case TaskStatus.RanToCompletion:
                    isCompleted = me.TrySetResult(source.Result);
                    break;
            }

            return isCompleted;
        }

        /// <summary>
        /// Set the task result from another task.
        /// </summary>
        /// <param name="source">The source task.</param>
        /// <param name="result">The result.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool TrySetFromTask<TResult>(this TaskCompletionSource<TResult> me, Task source, TResult result)
        {
            Guard.ThrowIfNullArgument(me, nameof(me));
            Guard.ThrowIfNullArgument(source, nameof(source));

            if (!source.IsCompleted)
            {
                throw new InvalidOperationException("The antecedent task is not complete.");
            }

            var isCompleted = false;
            switch (source.Status)
            {
                case TaskStatus.Canceled:
                    isCompleted = me.TrySetCanceled();
                    break;

                case TaskStatus.Faulted:
                    isCompleted = me.TrySetException(source.Exception.InnerExceptions);
                    break;

                case TaskStatus.RanToCompletion:
                    // The source has no value of its own, so the caller-supplied result is used on
                    // success.
                    isCompleted = me.TrySetResult(result);
                    break;
            }

            return isCompleted;
        }

        /// <summary>
        /// Sets the task result from another task.
        /// </summary>
        /// <typeparam name="TResult">Type of the task.</typeparam>
        /// <param name="source">The source.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetFromTask<TResult>(this TaskCompletionSource<TResult> me, Task<TResult> source)
        {
            Guard.ThrowIfNullArgument(me, nameof(me));
            Guard.ThrowIfNullArgument(source, nameof(source));

            if (!source.IsCompleted)
            {
                throw new InvalidOperationException("The antecedent task is not complete.");
            }

            // The Set methods throw if the target was already completed. Use them only when this
            // source is the target's sole producer.
            switch (source.Status)
            {
                case TaskStatus.Canceled:
                    me.SetCanceled();
                    break;

                case TaskStatus.Faulted:
                    me.SetException(source.Exception.InnerExceptions);
                    break;

                case TaskStatus.RanToCompletion:
                    me.SetResult(source.Result);
                    break;
            }
        }

        /// <summary>
        /// Sets the task result from another task.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="result">The result.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetFromTask<TResult>(this TaskCompletionSource<TResult> me, Task source, TResult result)
        {
            Guard.ThrowIfNullArgument(me, nameof(me));
            Guard.ThrowIfNullArgument(source, nameof(source));

            if (!source.IsCompleted)
            {
                throw new InvalidOperationException("The antecedent task is not complete.");
            }

            switch (source.Status)
            {
                case TaskStatus.Canceled:
                    me.SetCanceled();
                    break;

                case TaskStatus.Faulted:
                    me.SetException(source.Exception.InnerExceptions);
                    break;

                case TaskStatus.RanToCompletion:
                    me.SetResult(result);
                    break;
            }
        }

        /// <summary>
        /// Gets the result, if possible, otherwise returns the default value.
        /// </summary>
        /// <typeparam name="T">Type of the task.</typeparam>
        /// <param name="me">Me.</param>
        /// <returns>Returns Result.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T GetResultOrDefault<T>(this Task<T> me)
        {
            Guard.ThrowIfNullArgument(me, nameof(me));

            // IgnoreFault observes any fault so it is never reported later. A task that is still
            // running also fails this check, so the method never blocks and returns default until
            // the task has succeeded.
            if (me.IgnoreFault().Status != TaskStatus.RanToCompletion)
            {
                return default(T);
            }

            // Reached only after a successful completion, so Result neither waits nor throws.
            return me.Result;
        }
    }
}
