/*
 * Keeps the machine from sleeping for the lifetime of the object. The constructor starts a
 * dedicated thread that asks IThreadExecutionState to prevent sleep and then blocks on a
 * ManualResetEvent. Dispose sets the event, joins the thread so Reset has run, and then disposes
 * the event. A flag under a lock makes repeated Dispose calls do nothing.
 */
using System.Threading;
using Foundation.Annotations;
using Foundation.Common.Threading;
using Microsoft.Extensions.Logging;

namespace Foundation.Common.Power
{
    [PublicAPI]
    public sealed class PreventSleepTask : IPreventSleepTask
    {
        private readonly ILogger<PreventSleepTask> m_Logger;
        [NotNull]
        private readonly IThreadExecutionState m_ThreadExecutionState;
        [NotNull]
        private readonly ManualResetEvent m_ManualResetEvent = new ManualResetEvent(false);
        [NotNull]
        private readonly Thread m_Thread;
        [NotNull]
        private readonly object m_SyncRoot;

        private bool m_IsDisposed;

        public PreventSleepTask(
            [NotNull] ILogger<PreventSleepTask> logger,
            [NotNull] IThreadExecutionState threadExecutionState)
        {
            m_SyncRoot = new object();

            Check.NotNull(logger, nameof(logger));
            Check.NotNull(threadExecutionState, nameof(threadExecutionState));

            m_Logger = logger;
            m_ThreadExecutionState = threadExecutionState;
            // Starting the thread in the constructor makes sleep prevention begin as soon as the
            // object exists, with no separate start call.
            m_Thread = new Thread(PreventSleep);
            m_Thread.Start();
        }

        public void Dispose()
        {
            lock (m_SyncRoot)
            {
                if (m_IsDisposed)
                {
                    return;
                }

                m_IsDisposed = true;
                m_ManualResetEvent.Set();
                // Joining before disposing the event keeps the worker from waiting on a disposed
                // handle, and guarantees Reset has run by the time Dispose returns.
                m_Thread.Join();
                m_ManualResetEvent.Dispose();
            }
        }

        private void PreventSleep()
        {
            m_ThreadExecutionState.PreventSleep();
            m_Logger.LogTrace("Negotiated prevention of PC sleep.");
            try
            {
                m_ManualResetEvent.WaitOne();
            }
            finally
            {
                // Runs in finally so the execution state is reset even if the wait throws.
                m_ThreadExecutionState.Reset();
                m_Logger.LogTrace("Disabled sleep prevention.");
            }
        }
    }
}
