/*
 * Re-raises events from a source under a fixed sender, in a plain form and a generic EventArgs
 * form. Each constructor gives the subscriber two callbacks that attach or detach HandleEvent on
 * the source. The public Event's add and remove go to the subscriber, and HandleEvent passes each
 * incoming event to the subscriber's RaiseEvent.
 */
namespace Foundation.Common.Data
{
    using System;

    using Annotations;
    using Persistence.Registry;

    internal sealed class RefCountEventProxy
    {
        [NotNull]
        private readonly object _sender;

        [NotNull]
        private readonly RefCountEventSubscriber _subscriber;

        public RefCountEventProxy(
            [NotNull][InstantHandle]Action<EventHandler> subscribe,
            [NotNull][InstantHandle]Action<EventHandler> unsubscribe,
            [NotNull]object sender)
        {
            Check.NotNull(subscribe, nameof(subscribe));
            Check.NotNull(unsubscribe, nameof(unsubscribe));

            _sender = sender;
            // Both callbacks use the same HandleEvent method on this instance, so the delegate
            // given to unsubscribe equals the one given to subscribe, and detaching removes
            // exactly the handler that was attached.
            _subscriber = new RefCountEventSubscriber(
                delegate { subscribe(HandleEvent); },
                delegate { unsubscribe(HandleEvent); });
        }

        public event EventHandler Event
        {
            add { _subscriber.Event += value; }
            remove { _subscriber.Event -= value; }
        }

        private void HandleEvent(object c, EventArgs e)
        {
            // The source's sender c is dropped, so listeners see _sender instead; the event args
            // pass through unchanged.
            _subscriber.RaiseEvent(_sender, e);
        }
    }

    internal sealed class RefCountEventProxy<TArgs> where TArgs : EventArgs
    {
        [NotNull]
        private readonly object _sender;

        [NotNull]
        private readonly RefCountEventSubscriber<TArgs> _subscriber;

        public RefCountEventProxy(
            [NotNull][InstantHandle]Action<EventHandler<TArgs>> subscribe,
            [NotNull][InstantHandle]Action<EventHandler<TArgs>> unsubscribe,
            [NotNull]object sender)
        {
            Check.NotNull(subscribe, nameof(subscribe));
            Check.NotNull(unsubscribe, nameof(unsubscribe));

            _sender = sender;
            _subscriber = new RefCountEventSubscriber<TArgs>(
                delegate { subscribe(HandleEvent); },
                delegate { unsubscribe(HandleEvent); });
        }

        public event EventHandler<TArgs> Event
        {
            add { _subscriber.Event += value; }
            remove { _subscriber.Event -= value; }
        }

        private void HandleEvent(object c, TArgs e)
        {
            // As in the plain form, the typed args reach listeners as they are, but the sender is
            // replaced with _sender.
            _subscriber.RaiseEvent(_sender, e);
        }
    }
}
