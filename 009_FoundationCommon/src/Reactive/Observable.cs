namespace Foundation.Common.Reactive
{
    /// <summary>
    /// Base of the observables here: keeps the subscribed observers and lets the derived class
    /// push items, completion or an error to all of them, in subscription order.
    /// </summary>
    public abstract class Observable<T> : IObservable<T>
    {
        private readonly object _sync = new object();
        private IObserver<T>[] _observers = new IObserver<T>[0];

        protected IReadOnlyCollection<IObserver<T>> Observers => _observers;

        public IDisposable Subscribe(IObserver<T> observer)
        {
            if (observer is null)
                throw new ArgumentNullException(nameof(observer));

            int count;
            lock (_sync)
            {
                _observers = _observers.Concat(new[] { observer }).ToArray();
                count = _observers.Length;
            }

            OnSubscribed(observer, count);
            return new Subscription(this, observer);
        }

        protected void Push(T item)
        {
            foreach (var observer in _observers)
                observer.OnNext(item);
        }

        protected void Completed()
        {
            foreach (var observer in _observers)
                observer.OnCompleted();
        }

        protected void Error(Exception exception)
        {
            foreach (var observer in _observers)
                observer.OnError(exception);
        }

        private protected virtual void OnSubscribed(IObserver<T> observer, int count)
        {
        }

        private protected virtual void OnUnsubscribed(IObserver<T> observer, int count)
        {
        }

        private void Unsubscribe(IObserver<T> observer)
        {
            int count;
            lock (_sync)
            {
                var index = Array.IndexOf(_observers, observer);
                if (index < 0)
                    return;
                _observers = _observers.Where((_, i) => i != index).ToArray();
                count = _observers.Length;
            }

            OnUnsubscribed(observer, count);
        }

        private sealed class Subscription : IDisposable
        {
            private Observable<T> _owner;
            private readonly IObserver<T> _observer;

            public Subscription(Observable<T> owner, IObserver<T> observer)
            {
                _owner = owner;
                _observer = observer;
            }

            public void Dispose() => Interlocked.Exchange(ref _owner, null)?.Unsubscribe(_observer);
        }
    }

    /// <summary>
    /// An observable told when its first observer arrives and when its last one leaves, so it
    /// can hold on to its source only while someone listens.
    /// </summary>
    public abstract class SubscriberCountAwareObservable<T> : Observable<T>
    {
        protected virtual void FirstObserverSubscribed(IObserver<T> observer)
        {
        }

        protected virtual void LastObserverUnsubscribed(IObserver<T> observer)
        {
        }

        private protected override void OnSubscribed(IObserver<T> observer, int count)
        {
            if (count == 1)
                FirstObserverSubscribed(observer);
        }

        private protected override void OnUnsubscribed(IObserver<T> observer, int count)
        {
            if (count == 0)
                LastObserverUnsubscribed(observer);
        }
    }

    /// <summary>
    /// Something that holds items back until it is flushed.
    /// </summary>
    public interface IFlushable
    {
        void Flush();
    }
}

namespace Foundation.Common.Reactive
{
    public static class ObservableSubscribeExtensions
    {
        /// <summary>
        /// Subscribes an action to the items; completion and errors are ignored.
        /// </summary>
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) => source.Subscribe(new ActionObserver<T>(onNext));

        private sealed class ActionObserver<T> : IObserver<T>
        {
            private readonly Action<T> _onNext;

            public ActionObserver(Action<T> onNext)
            {
                _onNext = onNext ?? throw new ArgumentNullException(nameof(onNext));
            }

            public void OnNext(T value) => _onNext(value);

            public void OnError(Exception error)
            {
            }

            public void OnCompleted()
            {
            }
        }
    }
}
