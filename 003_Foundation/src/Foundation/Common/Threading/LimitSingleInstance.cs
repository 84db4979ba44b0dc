using System;
using System.Threading;

namespace Foundation.Common.Threading
{
    public sealed class LimitSingleInstance : IDisposable
    {
        // fields
        private readonly Semaphore mSemaphore;
        private bool mHasHandle;
        // Set by a later instance at its start; the running one waits on it (named: crosses processes).
        private readonly EventWaitHandle mStartSignal;
        private RegisteredWaitHandle mStartWait;
        private EventHandler mSecondInstanceStart;

        // ctor/dtor

        /// <param name="instanceId">The unique wait handle identifier name.</param>
        public LimitSingleInstance(string instanceId)
        {
            if (string.IsNullOrWhiteSpace(instanceId))
            {
                throw new ArgumentException($"{nameof(instanceId)} can not be null or empty.", nameof(instanceId));
            }

            try
            {
                // Initial and maximum count of one: the first process to open this name takes the
                // single slot, and later ones fail the zero-timeout wait.
                this.mSemaphore = new Semaphore(1, 1, instanceId);
                this.mHasHandle = this.mSemaphore.WaitOne(TimeSpan.Zero);
            }
            catch (WaitHandleCannotBeOpenedException)
            {
                // ignored
            }

            this.mStartSignal = new EventWaitHandle(false, EventResetMode.AutoReset, instanceId + ".Start");
            if (!this.mHasHandle)
            {
                this.mStartSignal.Set();
            }
        }

        /// <summary>
        /// Raised (on a pool thread) in the instance that holds the slot each time another instance starts.
        /// </summary>
        public event EventHandler SecondInstanceStart
        {
            add
            {
                this.mSecondInstanceStart += value;
                if (this.mHasHandle && this.mStartWait == null)
                {
                    this.mStartWait = ThreadPool.RegisterWaitForSingleObject(this.mStartSignal,
                        (state, timedOut) => this.mSecondInstanceStart?.Invoke(this, EventArgs.Empty), null, Timeout.Infinite, false);
                }
            }
            remove { this.mSecondInstanceStart -= value; }
        }

        ~LimitSingleInstance()
        {
            Dispose(false);
        }

        // IDisposable members
        
        /// <inheritdoc cref="IDisposable"/>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // service methods

        /// <returns>True is some other instance is already running.</returns>
        public bool IsAnotherInstanceRunning()
        {
            return !this.mHasHandle;
        }

        private void Dispose(bool disposing)
        {
            // From the finalizer nothing is released; the slot is returned only by an explicit
            // Dispose or when the process exits.
            if (!disposing)
            {
                return;
            }

            this.mStartWait?.Unregister(null);
            this.mStartSignal?.Dispose();
            if (this.mSemaphore == null)
            {
                return;
            }

            if (this.mHasHandle)
            {
                // Releasing the slot lets a later instance acquire it.
                this.mSemaphore.Release();
                this.mHasHandle = false;
            }

            this.mSemaphore.Dispose();
        }
    }
}
