using System;
using Foundation.Annotations;

namespace Foundation.Common.Reactive
{
    /// <summary>
    /// A base-class for the creation of an Observable based on another Observable.
    /// This class also provides the ability to for the target observable sequence to
    /// have its own subscribers count (<see cref="SubscriberCountAwareObservable{T}.SubscribersCount"/>).
    /// </summary>
    /// <typeparam name="T">the type of value being transformed and pushed</typeparam>
    public abstract class ProxyObserver<T> : ProxyObserver<T, T>
    {
        /// <summary>
        /// create a new instance of this class
        /// </summary>
        /// <param name="source">the observable to which to proxy and exposes the transformed sequence</param>
        protected ProxyObserver([NotNull] IObservable<T> source) : base(source)
        {
        }
    }

    /// <summary>
    /// A base-class for the creation of an Observable based on another Observable.
    /// This class also provides the ability to for the target observable sequence to
    /// have its own subscribers count (<see cref="SubscriberCountAwareObservable{T}.SubscribersCount"/>).
    /// </summary>
    /// <typeparam name="TSource">the type of value being transformed</typeparam>
    /// <typeparam name="TTarget">the type of value being emitted by the transformed sequence</typeparam>
    public abstract class ProxyObserver<TSource, TTarget> : SubscriberCountAwareObservable<TTarget>, IObserver<TSource>
    {
        /// <summary>
        /// Kept for the object's lifetime so the proxy can resubscribe each time its observer count
        /// rises from zero again.
        /// </summary>
        private readonly IObservable<TSource> _observable;
        /// <summary>
        /// Null until the first observer subscribes; afterwards it holds the handle of the latest
        /// source subscription.
        /// </summary>
        private IDisposable? _disposable;

        /// <summary>
        /// create a new instance of this class
        /// </summary>
        /// <param name="source">the observable to which to proxy and exposes the transformed sequence</param>
        protected ProxyObserver([NotNull] IObservable<TSource> source)
        {
            // The source is required up front because every later subscription goes through it and
            // a null would only fail at the first subscriber.
            Check.NotNull(source, nameof(source));
            _observable = source;
        }

        /// <inheritdoc />
        /// <summary>
        /// press an error signal to this observable. All subscribers receive the error and their sequence terminate.
        /// </summary>
        /// <param name="error">the signaled error</param>
        public void OnError(Exception error) => this.Error(error);

        /// <inheritdoc />
        /// <summary>
        /// press a complete signal to this observable. All subscribers receive the complete and their sequence terminate.
        /// </summary>
        public void OnCompleted() => Completed();

        /// <summary>
        /// press a value to the sequence subscribers
        /// </summary>
        /// <param name="value">the pressed value</param>
        public abstract void OnNext(TSource value);

        /// <summary>
        /// subscribe this observable to the source's pushing of values
        /// </summary>
        /// <param name="observer">the first observer of the target sequence</param>
        protected override void FirstObserverSubscribed(IObserver<TTarget> observer)
        {
            // The source is subscribed only when the first target observer arrives, so an
            // unobserved proxy holds no subscription on the source; values the source pushed
            // before this point are not seen.
            _disposable = _observable.Subscribe(this);
            base.FirstObserverSubscribed(observer);
        }

        /// <summary>
        /// unsubscribe this observable from the source pushing
        /// </summary>
        /// <param name="observer">the last observer of the target sequence</param>
        protected override void LastObserverUnsubscribed(IObserver<TTarget> observer)
        {
            // Disposing when the last observer leaves ends the source subscription; the field
            // keeps the old handle, and the next first observer overwrites it with a new
            // subscription.
            _disposable?.Dispose();
            base.LastObserverUnsubscribed(observer);
        }
    }
}
