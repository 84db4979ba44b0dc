/*
 * Turns a classic EventHandler event into an observable of its EventArgs. The first-observer hook
 * attaches Handle through the subscribe callback, the last-observer hook detaches it through
 * unsubscribe, and each raised event's args go to Push.
 */
using System;
using Foundation.Annotations;

namespace Foundation.Common.Reactive
{
    internal sealed class EventObservable : SubscriberCountAwareObservable<EventArgs>
    {
        private readonly Action<EventHandler> subscribe;
        private readonly Action<EventHandler> unsubscribe;

        public EventObservable(Action<EventHandler> subscribe, Action<EventHandler> unsubscribe)
        {
            Check.NotNull(subscribe, nameof(subscribe));
            Check.NotNull(unsubscribe, nameof(unsubscribe));

            this.subscribe = subscribe;
            this.unsubscribe = unsubscribe;
        }

        protected override void FirstObserverSubscribed(IObserver<EventArgs> observer)
        {
            subscribe(Handle);

            base.FirstObserverSubscribed(observer);
        }

        protected override void LastObserverUnsubscribed(IObserver<EventArgs> observer)
        {
            // Handle converts to a new delegate here, but delegates for the same method and
            // instance compare equal, so the handler attached earlier is the one removed.
            unsubscribe(Handle);

            base.LastObserverUnsubscribed(observer);
        }

        private void Handle(object sender, EventArgs e)
        {
            // The sender is discarded; only the event args are pushed.
            Push(e);
        }
    }
}
