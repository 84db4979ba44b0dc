using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace Foundation.Common.Threading
{
    /// <summary>
    /// Awaitable that resumes the caller on a thread-pool thread.
    /// </summary>
    public readonly struct SwitchToThreadPool : ICriticalNotifyCompletion
    {
        private static readonly WaitCallback WaitCallback = state => ((Action)state)();

        private readonly bool _alwaysYield;

        public SwitchToThreadPool(bool alwaysYield)
        {
            _alwaysYield = alwaysYield;
        }

        /// <summary>
        /// Without alwaysYield, a caller already on a pool thread with no context or custom scheduler goes on without a hop.
        /// </summary>
        public bool IsCompleted => !_alwaysYield
                                   && Thread.CurrentThread.IsThreadPoolThread
                                   && SynchronizationContext.Current == null
                                   && TaskScheduler.Current == TaskScheduler.Default;

        public void OnCompleted(Action continuation)
        {
            ThreadPool.QueueUserWorkItem(WaitCallback, continuation);
        }

        public void UnsafeOnCompleted(Action continuation)
        {
            ThreadPool.UnsafeQueueUserWorkItem(WaitCallback, continuation);
        }

        public SwitchToThreadPool GetAwaiter()
        {
            return this;
        }

        public void GetResult() { }
    }
}
