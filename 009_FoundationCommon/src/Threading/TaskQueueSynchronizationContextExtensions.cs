using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Annotations;

namespace Foundation.Common.Threading
{
    #region Preserve SynchronizationContext

    /// <summary>
    /// TaskQueue Decorator to ensure all tasks queued via this queue
    /// are executed with the right Synchronization Context
    /// </summary>
    public static class TaskQueueSynchronizationContextExtensions
    {
        #region Decorator

        /// <summary>
        /// Wrap a taskqueue with a decorator to preserve the synchronizationContext
        /// on the thread that it executes on.
        /// This ways one can queue tasks from a UI thread and it will preserve
        /// the UI synchronization context when executing the task.
        /// 
        /// This is important for example with WPF - to have single threaded access to the
        /// ViewModels.
        /// </summary>
        public static ITaskQueue PreserveSynchronizationContext(this ITaskQueue taskQueue)
        {
            return new SynchronizationContextPreservingTaskQueue(taskQueue);
        }

        private sealed class SynchronizationContextPreservingTaskQueue : ITaskQueue
        {
            private readonly ITaskQueue _taskQueue;

            public SynchronizationContextPreservingTaskQueue(ITaskQueue queue)
            {
                Check.NotNull(queue, nameof(queue));

                _taskQueue = queue;
            }

            public async Task<T> Enqueue<T>(Func<CancellationToken, Task<T>> taskFunc, CancellationToken cancellationToken)
            {
                // we simply swap the current synchronization context and 
                // execute the task inside the queue's thread's context.
                var synchronizationContext = SynchronizationContext.Current;

                // The context is read on the enqueuing thread, before the job is handed to the
                // queue, so the job later runs in the caller's context rather than the queue's. A
                // null context stays null.
                Task<T> InnerTaskFunc(CancellationToken token) => RunInSynchronizationContext(taskFunc, synchronizationContext, token);

                return await _taskQueue.Enqueue(InnerTaskFunc, cancellationToken)
                    .ConfigureAwait(false);
            }

            private static async Task<T> RunInSynchronizationContext<T>(Func<CancellationToken, Task<T>> taskFunc, SynchronizationContext synchronizationContext, CancellationToken cancellationToken)
            {
                // This sets the context on whichever thread the inner queue runs the job on; it is
                // not restored afterwards.
                SynchronizationContext.SetSynchronizationContext(synchronizationContext);

                // Yielding makes the rest of this method post to the captured context, so the job
                // starts there even when the queue calls this on a worker thread.
                await Task.Yield();

                // ConfigureAwait(false) only affects this outer continuation; awaits inside the
                // job still resume on the captured context.
                return await taskFunc(cancellationToken)
                    .ConfigureAwait(false);
            }
        }

        #endregion
    }

    #endregion
}
