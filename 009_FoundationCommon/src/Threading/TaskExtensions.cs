/*
 * Extension methods that stop task faults from going unobserved, limit how long a caller waits on
 * a task, copy a finished task's outcome into a TaskCompletionSource, and read results without
 * throwing. A fault is observed by reading the task's Exception property. This happens at once if
 * the task is already complete, or later from an OnlyOnFaulted continuation on the default
 * scheduler. The private ObserveException and OnFaulted helpers provide this to IgnoreFault,
 * SwallowException and UnwrapSilently, and GetResultOrDefault relies on IgnoreFault. ValueTask
 * overloads call AsTask once and return a ValueTask over that same task.
 */
#region Using Directives

using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Annotations;
using JetBrains.Annotations;

#endregion

namespace Foundation.Common.Threading
{
    /// <summary>
    /// Represents task observing and completion extension methods.
    /// </summary>
    public static class TaskExtensions
    {
        /// <summary>
        /// Returns the same task, so awaiting it still throws. Only the unobserved-exception path
        /// is closed off, either by reading Exception now (null when not faulted) or by attaching a
        /// faulted-only continuation that reads it later.
        /// </summary>
        public static Task<T> IgnoreFault<T>([NotNull] this Task<T> task)
        {
            Check.NotNull(task, nameof(task));

            if (task.IsCompleted)
                task.ObserveException();
            else
                task.OnFaulted(true);

            return task;
        }

        public static ValueTask<T> IgnoreFault<T>(this ValueTask<T> task)
        {
            // AsTask is called once because it consumes the ValueTask. Later checks and the
            // continuation all use this one task.
            Task<T> asTask = task.AsTask();

            if (asTask.IsCompleted)
                asTask.ObserveException();
            else
                asTask.OnFaulted();

            // AsTask is taken from this ValueTask only once, and the returned ValueTask wraps that
            // task so the caller can still await it.
            return new ValueTask<T>(asTask);
        }

        public static ValueTask IgnoreFault(this ValueTask task)
        {
            Task asTask = task.AsTask();

            if (asTask.IsCompleted)
                asTask.ObserveException();
            else
                asTask.OnFaulted();

            // The returned ValueTask wraps the single task taken by AsTask, so the caller can
            // still await it.
            return new ValueTask(asTask);
        }

        /// <summary>
        /// Unlike IgnoreFault, this always attaches a continuation, even to a task that has already
        /// completed. The continuation runs synchronously, because OnFaulted defaults to that.
        /// </summary>
        public static Task<T> SwallowException<T>([NotNull] this Task<T> task)
        {
            Check.NotNull(task, nameof(task));

            task.OnFaulted();

            return task;
        }

        public static Task SwallowException([NotNull] this Task task)
        {
            Check.NotNull(task, nameof(task));

            task.OnFaulted();

            return task;
        }

        public static async Task<T> TimeoutAfter<T>(this Task<T> task, TimeSpan dueTime)
        {
            Task<T> asyncTask = Check.NotNull(task, nameof(task));
            // The limits match what Task.Delay accepts. For example, TimeSpan.FromSeconds(5)
            // becomes 5000, and Timeout.InfiniteTimeSpan becomes -1, which passes and never times
            // out. Anything below -1 or above int.MaxValue throws before any waiting starts.
            long totalMilliseconds = (long)dueTime.TotalMilliseconds;

            if (totalMilliseconds < -1L || totalMilliseconds > int.MaxValue)
                throw new ArgumentOutOfRangeException(nameof(totalMilliseconds), "Invalid TaskScheduler due time.");

            using var cts = new CancellationTokenSource();

            // WhenAny returns whichever task finishes first. A task that has already completed is
            // listed first, so it wins even against a zero delay.
            if (task != await Task.WhenAny(asyncTask, Task.Delay(dueTime, cts.Token)))
            {
                // The timed-out task keeps running. This continuation reads its Exception if it
                // later faults, so that fault is not left unobserved after the caller has moved
                // on.
                task.ContinueWith(c => c.Exception, default, TaskContinuationOptions.OnlyOnFaulted, TaskScheduler.Default);

                throw new TimeoutException();
            }

            // Cancelling stops the pending delay timer once the real task has won. The using block
            // then disposes the source.
            cts.Cancel();

            // Awaiting the completed task gives its result, or rethrows its own exception or
            // cancellation.
            return await task;
        }

        public static async Task TimeoutAfter(this Task task, TimeSpan dueTime)
        {
            Task asyncTask = Check.NotNull(task, nameof(task));
            long totalMilliseconds = (long)dueTime.TotalMilliseconds;

            if (totalMilliseconds < -1L || totalMilliseconds > int.MaxValue)
                throw new ArgumentOutOfRangeException(nameof(totalMilliseconds), "Invalid TaskScheduler due time.");

            using var cts = new CancellationTokenSource();

            // Same race as the generic overload: the real task must finish before the delay, or a
            // TimeoutException is thrown.
            if (task != await Task.WhenAny(asyncTask, Task.Delay(dueTime, cts.Token)))
            {
                task.ContinueWith(c => c.Exception, default, TaskContinuationOptions.OnlyOnFaulted, TaskScheduler.Default);

                throw new TimeoutException();
            }

            cts.Cancel();

            await task;
        }

        public static Task<T> UnwrapSilently<T>([NotNull] this Task<Task<T>> task)
        {
            Check.NotNull(task, nameof(task));

            // Unwrap gives a proxy that carries a fault from either the outer or the inner task.
            // That proxy's fault is observed, and the proxy is returned so callers can still await
            // it.
            return task.Unwrap()
                .SwallowException();
        }

        public static Task UnwrapSilently([NotNull] this Task<Task> task)
        {
            Check.NotNull(task, nameof(task));

            return task.Unwrap()
                .SwallowException();
        }

        /// <summary>
        /// Any exception caught while awaiting gives default(T), cancellation included.
        /// ConfigureAwait(false) keeps the continuation off the captured context.
        /// </summary>
        public static async Task<T> AsDefaultWhenFault<T>(this Task<T> task)
        {
            try
            {
                return await task.ConfigureAwait(false);
            }
            catch
            {
                return default;
            }
        }

        public static CancellationToken GetCancellationToken(this Task task)
        {
            // A TaskCanceledException built from a task takes that task's cancellation token. This
            // reads the token without reaching into the task, and gives CancellationToken.None for
            // a null task.
            return new TaskCanceledException(task).CancellationToken;
        }

        public static bool TrySetDefault<TResult>([NotNull] this TaskCompletionSource<TResult> me)
        {
            Check.NotNull(me, nameof(me));

            // Returns false if the source has already been completed.
            return me.TrySetResult(default);
        }

        public static bool TrySetFromTask<TResult>([NotNull] this TaskCompletionSource<TResult> me, [NotNull] Task<TResult> source)
        {
            Check.NotNull(me, nameof(me));
            Check.NotNull(source, nameof(source));

            // The outcome is copied, not awaited, so an unfinished source is rejected.
            if (!source.IsCompleted)
                throw new InvalidOperationException("Task is not completed");

            // A fault passes InnerExceptions, so awaiters of the source see the original
            // exceptions rather than a nested AggregateException. A cancellation keeps the
            // source's token. Each arm returns false when me is already complete.
            return source.Status switch
            {
                TaskStatus.Canceled => me.TrySetCanceled(source.GetCancellationToken()),
                TaskStatus.Faulted => me.TrySetException(source.Exception.InnerExceptions),
                TaskStatus.RanToCompletion => me.TrySetResult(source.Result),
                _ => false
            };
        }

        public static bool TrySetFromTask<TResult>([NotNull] this TaskCompletionSource<TResult> me, [NotNull] Task source, TResult result)
        {
            Check.NotNull(me, nameof(me));
            Check.NotNull(source, nameof(source));

            if (!source.IsCompleted)
                throw new InvalidOperationException("Task is not completed");

            // The source carries no result of its own, so the caller's result is used when it ran
            // to completion.
            return source.Status switch
            {
                TaskStatus.Canceled => me.TrySetCanceled(source.GetCancellationToken()),
                TaskStatus.Faulted => me.TrySetException(source.Exception.InnerExceptions),
                TaskStatus.RanToCompletion => me.TrySetResult(result),
                _ => false
            };
        }

        public static void SetFromTask<TResult>([NotNull] this TaskCompletionSource<TResult> me, [NotNull] Task<TResult> source)
        {
            Check.NotNull(me, nameof(me));
            Check.NotNull(source, nameof(source));

            if (!source.IsCompleted)
                throw new InvalidOperationException("Task is not completed");

            // The Set methods throw InvalidOperationException if me is already complete.
            // Cancellation is copied without the source's token, unlike TrySetFromTask.
            switch (source?.Status)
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

        public static void SetFromTask<TResult>([NotNull] this TaskCompletionSource<TResult> me, [NotNull] Task source, TResult result)
        {
            Check.NotNull(me, nameof(me));
            Check.NotNull(source, nameof(source));

            if (!source.IsCompleted)
                throw new InvalidOperationException("Task is not completed");

            // As in the generic overload, but with the caller's result standing in for a
            // successful outcome.
            switch (source?.Status)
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

        public static T GetResultOrDefault<T>([NotNull] this Task<T> me)
        {
            Check.NotNull(me, nameof(me));

            return me.GetResultOrDefault(false);
        }

        public static T GetResultOrDefault<T>([NotNull] this Task<T> me, bool wait)
        {
            Check.NotNull(me, nameof(me));

            // A finished task is read at once, with no wait and no exception.
            if (me.Status == TaskStatus.RanToCompletion)
                return me.Result;

            if (wait)
            {
                try
                {
                    // Result blocks until the task finishes. A fault or cancellation throws
                    // AggregateException, which becomes default.
                    return me.Result;
                }
                catch (AggregateException)
                {
                    return default;
                }
            }

            // IgnoreFault returns this same task, so the status is read after the fault has been
            // observed. Any state other than success, including still running, gives default.
            if (me.IgnoreFault().Status != TaskStatus.RanToCompletion)
                return default;

            return me.Result;
        }

        public static T GetResultOrDefault<T>(this ValueTask<T> me)
        {
            return me.GetResultOrDefault(false);
        }

        public static T GetResultOrDefault<T>(this ValueTask<T> me, bool wait)
        {
            if (me.IsCompletedSuccessfully)
                return me.Result;

            if (wait)
            {
                try
                {
                    // Any exception from reading Result gives default.
                    return me.Result;
                }
                catch (Exception)
                {
                    return default;
                }
            }

            // A ValueTask that is not yet complete or has failed gives default without blocking,
            // and any fault is observed. The result is read from the ValueTask that IgnoreFault
            // returns, because IgnoreFault has already consumed this one.
            var observed = me.IgnoreFault();
            if (!observed.IsCompletedSuccessfully)
                return default;

            return observed.Result;
        }

        private static AggregateException ObserveException<T>(this Task<T> task)
        {
            return task.Exception;
        }

        private static AggregateException ObserveException(this Task task)
        {
            return task.Exception;
        }

        private static AggregateException ObserveException<T>(this ValueTask<T> task)
        {
            // AsTask consumes the ValueTask, so it is only called where the ValueTask is not used
            // again.
            return task.AsTask().Exception;
        }

        private static AggregateException ObserveException(this ValueTask task)
        {
            return task.AsTask().Exception;
        }

        private static Task<AggregateException> OnFaulted<T>(this Task<T> task, bool executeSynchronously = true)
        {
            // With ExecuteSynchronously, the continuation may run inline on the thread that
            // completes the task, instead of being queued to the thread pool.
            TaskContinuationOptions options = executeSynchronously
                ? TaskContinuationOptions.OnlyOnFaulted | TaskContinuationOptions.ExecuteSynchronously
                : TaskContinuationOptions.OnlyOnFaulted;

            // The continuation runs only when the task faults. Its returned task holds the
            // AggregateException for callers that want it.
            return task.ContinueWith(t => t.ObserveException(), default, options, TaskScheduler.Default);
        }

        private static Task<AggregateException> OnFaulted(this Task task, bool executeSynchronously = true)
        {
            TaskContinuationOptions options = executeSynchronously
                ? TaskContinuationOptions.OnlyOnFaulted | TaskContinuationOptions.ExecuteSynchronously
                : TaskContinuationOptions.OnlyOnFaulted;

            return task.ContinueWith(t => t.ObserveException(), default, options, TaskScheduler.Default);
        }

        private static Task<AggregateException> OnFaulted<T>(this ValueTask<T> task, bool executeSynchronously = true)
        {
            TaskContinuationOptions options = executeSynchronously
                ? TaskContinuationOptions.OnlyOnFaulted | TaskContinuationOptions.ExecuteSynchronously
                : TaskContinuationOptions.OnlyOnFaulted;

            // Converts through AsTask and then follows the Task version, so the ValueTask must not
            // be awaited separately afterwards.
            return task.AsTask().ContinueWith(t => t.ObserveException(), default, options, TaskScheduler.Default);
        }

        private static Task<AggregateException> OnFaulted(this ValueTask task, bool executeSynchronously = true)
        {
            TaskContinuationOptions options = executeSynchronously
                ? TaskContinuationOptions.OnlyOnFaulted | TaskContinuationOptions.ExecuteSynchronously
                : TaskContinuationOptions.OnlyOnFaulted;

            return task.AsTask().ContinueWith(t => t.ObserveException(), default, options, TaskScheduler.Default);
        }
    }
}
