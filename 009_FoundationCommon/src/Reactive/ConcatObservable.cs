/*
 * Merges a fixed collection of observables. On the first-observer hook it subscribes to every
 * source in collection order, with Push as the callback, and keeps each subscription in a bag. On
 * the last-observer hook, disposing the bag drops all the source subscriptions.
 */
using System;
using System.Collections.Generic;
using Foundation.Annotations;

namespace Foundation.Common.Reactive
{
    internal sealed class ConcatObservable<T> : SubscriberCountAwareObservable<T>
    {
        private readonly IReadOnlyCollection<IObservable<T>> observables;
        private readonly DisposableBag observingSubscriptions;

        public ConcatObservable(IReadOnlyCollection<IObservable<T>> observables)
        {
            Check.NotNull(observables, nameof(observables));

            this.observables = observables;
            // The bag is sized to the number of sources, one subscription each.
            observingSubscriptions = new DisposableBag(this.observables.Count);
        }

        protected override void FirstObserverSubscribed(IObserver<T> observer)
        {
            foreach (var observable in observables)
            {
                observingSubscriptions.Add(observable.Subscribe(Push));
            }

            base.FirstObserverSubscribed(observer);
        }

        protected override void LastObserverUnsubscribed(IObserver<T> observer)
        {
            observingSubscriptions.Dispose();

            base.LastObserverUnsubscribed(observer);
        }
    }
}
