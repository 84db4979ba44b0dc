/*
 * Turns a .NET event into an observable of its event args. The handler is attached via the
 * subscribe delegate in the first-observer hook and detached via the unsubscribe delegate in the
 * last-observer hook. Each event's args are pushed on.
 */
using System;
using Foundation.Annotations;

namespace Foundation.Common.Reactive
{
    internal sealed class EventObservable<TArgs> : SubscriberCountAwareObservable<TArgs> where TArgs : EventArgs
    {
        private readonly Action<EventHandler<TArgs>> Subscribe;
        private readonly Action<EventHandler<TArgs>> Unsubscribe;
        
        public EventObservable(Action<EventHandler<TArgs>> subscribe, Action<EventHandler<TArgs>> unsubscribe)
        {
            Check.NotNull(subscribe, nameof(subscribe));
            Check.NotNull(unsubscribe, nameof(unsubscribe));

            Subscribe = subscribe;
            Unsubscribe = unsubscribe;
        }

        protected override void FirstObserverSubscribed(IObserver<TArgs> observer)
        {
            Subscribe(Handle);
            base.FirstObserverSubscribed(observer);
        }
        
        protected override void LastObserverUnsubscribed(IObserver<TArgs> observer)
        {
            // Delegates made from the same method and instance compare equal, so passing Handle
            // again removes the handler added on first subscribe.
            Unsubscribe(Handle);
            base.LastObserverUnsubscribed(observer);
        }

        private void Handle(object sender, TArgs e)
        {
            Push(e);
        }
    }
}
