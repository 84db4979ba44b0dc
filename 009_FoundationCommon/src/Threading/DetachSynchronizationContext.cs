/*
 * An awaitable that leaves the current SynchronizationContext: if one is set, the continuation
 * resumes on a thread-pool thread instead.
 */
using System.Runtime.CompilerServices;
using System.Threading;

namespace Foundation.Common.Threading
{
    public readonly struct DetachSynchronizationContext : ICriticalNotifyCompletion
    {
        /// <summary>
        /// With no current context, await continues inline and never calls OnCompleted.
        /// </summary>
        public bool IsCompleted => SynchronizationContext.Current == null;

        /// <summary>
        /// Cached statically so no new delegate is allocated per await.
        /// </summary>
        private static readonly WaitCallback WaitCallback = state => ((System.Action)state)();
        
        public void OnCompleted(System.Action continuation)
        {
            ThreadPool.QueueUserWorkItem(WaitCallback, continuation);
        }

        public void UnsafeOnCompleted(System.Action continuation)
        {
            // Unlike OnCompleted, this does not flow the ExecutionContext to the callback.
            ThreadPool.UnsafeQueueUserWorkItem(WaitCallback, continuation);
        }

        public DetachSynchronizationContext GetAwaiter()
        {
            return this;
        }
        
        public void GetResult() { }
    }
}
