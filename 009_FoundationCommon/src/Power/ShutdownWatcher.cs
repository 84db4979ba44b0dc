/*
 * Raises RebootInitiated when the session is ending. If no Stop cancels it within five seconds, it
 * then raises RebootCancelled, treating the session as still alive. Start subscribes to
 * SystemEvents.SessionEnding, Stop unsubscribes and cancels any pending delay, and Dispose stops
 * and disposes the token source.
 */
using System;
using System.Threading;
using Microsoft.Win32;

namespace Foundation.Common.Power
{
    public sealed class ShutdownWatcher : IDisposable
    {
        private bool m_IsStopRequested;
        private CancellationTokenSource m_CancellationTokenSource;

        public event EventHandler RebootInitiated;
        public event EventHandler RebootCancelled;

        public void Start()
        {
            m_IsStopRequested = false;
            SystemEvents.SessionEnding += HandleSessionEnding;
        }

        public void Stop()
        {
            SystemEvents.SessionEnding -= HandleSessionEnding;
            m_CancellationTokenSource?.Cancel();
        }

        private void HandleSessionEnding(object sender, SessionEndingEventArgs e)
        {
            m_IsStopRequested = true;
            RebootInitiated?.Invoke(this, EventArgs.Empty);

            // Each session-ending event stores a new source in the field. DelayCompleted reads the
            // field, so it checks the most recent source.
            m_CancellationTokenSource = new CancellationTokenSource();
            System.Threading.Tasks.Task.Delay(5000, m_CancellationTokenSource.Token)
                .ContinueWith(DelayCompleted, System.Threading.Tasks.TaskScheduler.Default);
        }

        public void Dispose()
        {
            Stop();
            m_CancellationTokenSource?.Dispose();
        }

        private void DelayCompleted(System.Threading.Tasks.Task task)
        {
            // A Stop within the five seconds cancels the token, so RebootCancelled fires only when
            // the session outlived the delay without being stopped.
            if (!m_CancellationTokenSource.Token.IsCancellationRequested && m_IsStopRequested)
            {
                RebootCancelled?.Invoke(this, EventArgs.Empty);
                m_IsStopRequested = false;
            }
        }
    }
}
