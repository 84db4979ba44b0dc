using System;
using System.Threading;

namespace Foundation.Common.Threading
{
    public sealed class LimitSingleInstance : IDisposable
    {
        // fields
        private readonly Semaphore mSemaphore;
        private bool mHasHandle;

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
