/*
 * Signals between instances through a named manual-reset event that every process opening the same
 * name shares. NotifyAll sets the event. RegisterNotificationHandler resets it and arms a one-shot
 * thread-pool wait whose callback drops the registration and then runs the action, so a handler
 * hears one signal and must register again to hear the next. Only one registration is held at a
 * time, and registering again replaces the previous one.
 */
using System;
using System.Threading;

namespace Foundation.Common.Threading
{
    public class AppNotify : IDisposable
    {
        // fields
        private readonly EventWaitHandle mEvent;
        private RegisteredWaitHandle mRegistrationHandle;

        // ctor/dtor

        /// <param name="name">A name under which the event will be registered.</param>
        public AppNotify(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentException($"{nameof(name)} can not be null or empty.", nameof(name));
            }

            // The event starts unsignaled. Manual reset keeps it set after NotifyAll until some
            // instance calls Reset, so every waiter on the name is released rather than just one.
            this.mEvent = new EventWaitHandle(false, EventResetMode.ManualReset, name);
        }

        ~AppNotify()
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

        /// <summary>Notifies all other instances about some changes.</summary>
        public void NotifyAll()
        {
            this.mEvent.Set();
        }

        /// <summary>Adds notification handler if another instance some changes.</summary>
        public void RegisterNotificationHandler(Action action)
        {
            Guard.ThrowIfNullArgument(action, nameof(action));

            // unregister old registration.
            this.CancelRegistrationHandler();

            // register new registration. 
            this.mEvent.Reset();
            // A timeout of -1 waits forever, so timedOut is never true. executeOnlyOnce true means
            // the callback fires at most once per registration.
            this.mRegistrationHandle = ThreadPool.RegisterWaitForSingleObject(this.mEvent, (state, timedOut) =>
            {
                this.CancelRegistrationHandler();
                action();
            }, this, -1, true);
        }

        private void CancelRegistrationHandler()
        {
            if (this.mRegistrationHandle != null)
            {
                this.mRegistrationHandle.Unregister(null);
                this.mRegistrationHandle = null;
            }
        }

        private void Dispose(bool disposing)
        {
            this.CancelRegistrationHandler();
            if (disposing)
            {
                this.mEvent.Dispose();
            }
        }
    }
}
