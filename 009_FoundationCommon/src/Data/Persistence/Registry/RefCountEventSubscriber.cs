/*
 * Reference-counts subscriptions to an event. The onSubscribe callback runs when the count goes
 * from zero to one, and onUnsubcribe runs when it drops back to zero, so the owner hooks an
 * underlying source only while listeners exist. RaiseEvent forwards to the current handlers, and
 * the generic class repeats this for EventHandler<TArgs>.
 */
using System;
using System.Threading;

using Foundation.Annotations;

namespace Foundation.Common.Data.Persistence.Registry
{
    internal sealed class RefCountEventSubscriber
    {
        private readonly Action<RefCountEventSubscriber> onSubscribe;
        private readonly Action<RefCountEventSubscriber> onUnsubcribe;

        /// <summary>
        /// Counts add calls minus remove calls, not distinct handlers: adding the same handler
        /// twice gives 2, so two removes are needed before onUnsubcribe runs.
        /// </summary>
        private int value;

        private event EventHandler handler;

        public RefCountEventSubscriber(Action<RefCountEventSubscriber> onSubscribe, Action<RefCountEventSubscriber> onUnsubcribe)
        {
            Check.NotNull(onSubscribe, nameof(onSubscribe));
            Check.NotNull(onUnsubcribe, nameof(onUnsubcribe));

            this.onSubscribe = onSubscribe;
            this.onUnsubcribe = onUnsubcribe;
        }

        public event EventHandler Event
        {
            add
            {
                // Interlocked lets only the add that moves the count from 0 to 1 call onSubscribe;
                // the handler is attached afterwards, so the callback runs before it is in place.
                if (Interlocked.Increment(ref this.value) == 1)
                    onSubscribe(this);

                handler += value;
            }
            remove
            {
                // Only the remove that brings the count to 0 calls onUnsubcribe, and it runs
                // before the handler is detached.
                if (Interlocked.Decrement(ref this.value) == 0)
                    onUnsubcribe(this);

                handler -= value;
            }
        }

        public void RaiseEvent(object sender, EventArgs args)
        {
            handler?.Invoke(sender, args);
        }
    }

    internal sealed class RefCountEventSubscriber<TArgs> where TArgs : EventArgs
    {
        private readonly Action<RefCountEventSubscriber<TArgs>> onSubscribe;
        private readonly Action<RefCountEventSubscriber<TArgs>> onUnsubcribe;

        private int value;

        private event EventHandler<TArgs> handler;

        public RefCountEventSubscriber(Action<RefCountEventSubscriber<TArgs>> onSubscribe, Action<RefCountEventSubscriber<TArgs>> onUnsubcribe)
        {
            Check.NotNull(onSubscribe, nameof(onSubscribe));
            Check.NotNull(onUnsubcribe, nameof(onUnsubcribe));

            this.onSubscribe = onSubscribe;
            this.onUnsubcribe = onUnsubcribe;
        }

        public event EventHandler<TArgs> Event
        {
            add
            {
                if (Interlocked.Increment(ref this.value) == 1)
                    onSubscribe(this);

                handler += value;
            }
            remove
            {
                if (Interlocked.Decrement(ref this.value) == 0)
                    onUnsubcribe(this);

                handler -= value;
            }
        }

        public void RaiseEvent(object sender, TArgs args)
        {
            handler?.Invoke(sender, args);
        }
    }
}
