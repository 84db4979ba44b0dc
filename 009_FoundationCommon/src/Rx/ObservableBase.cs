/*
 * Keeps a thread-safe registry of observers and pushes values to them. Subscribe registers an
 * observer once and can send it the derived class's current Values right away. Derived classes
 * call OnUpdated, NotifyCompleted and ErrorOccurred to broadcast to every registered observer.
 * Each Subscription shares the registry and removes its observer from it on Dispose.
 */
namespace Foundation.Common.Rx
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using Annotations;
    using Extensions;

    /// <summary>
    /// Observable abstract class for implement observer
    /// </summary>
    public abstract class ObservableBase<T> : IObservable<T>
    {
        /// <summary>
        /// Read on every Subscribe; NotifyOnSubscribe decides whether a new subscriber immediately
        /// receives the current Values.
        /// </summary>
        private readonly IObservablePolicy Policy;

        /// <summary>
        /// Each observer maps to a Lazy, so racing GetOrAdd calls, which may run the factory more
        /// than once, still hand out the single Subscription stored for that observer.
        /// </summary>
        private readonly ConcurrentDictionary<IObserver<T>, Lazy<Subscription>> _observers;

        /// <summary>Initializes a new instance of the <see cref="ObservableBase{T}" /> class.</summary>
        protected ObservableBase(IObservablePolicy policy)
        {
            Policy = Check.NotNull(policy, nameof(policy));
            _observers = new ConcurrentDictionary<IObserver<T>, Lazy<Subscription>>();
        }

        protected ConcurrentDictionary<IObserver<T>, Lazy<Subscription>> Observers => _observers;

        /// <summary>
        /// Gets the Values
        /// </summary>
        protected abstract T Values { get; }

        /// <summary>Subscribes the specified observer.</summary>
        /// <param name="observer">The observer.</param>
        public virtual IDisposable Subscribe(IObserver<T> observer)
        {
            Check.NotNull(observer, nameof(observer));

            // Subscribing the same observer twice returns the same Subscription, so one Dispose
            // unsubscribes it entirely.
            var subscription = _observers.GetOrAdd(observer, c => new Lazy<Subscription>(() => new Subscription(Observers, c)));

            if (Policy.NotifyOnSubscribe)
            {
                // Runs on every Subscribe call, including a repeat subscription of an observer
                // that is already registered.
                Notify(observer, Values);
            }

            return subscription.Value;
        }

        /// <summary>Called when [updated].</summary>
        /// <param name="value">The value.</param>
        protected virtual void OnUpdated(T value)
        {
            // Enumerating the concurrent dictionary tolerates observers being added or disposed
            // during a broadcast; such changes may or may not be seen.
            foreach (var (observer, _) in _observers)
            {
                Notify(observer, value);
            }
        }

        /// <summary>Notifies the specified observer.</summary>
        /// <param name="observer">The observer.</param>
        /// <param name="value">The value.</param>
        protected virtual void Notify(IObserver<T> observer, T value)
        {
            observer = Check.NotNull(observer, nameof(observer));

            try
            {
                observer.OnNext(value);
            }
            catch (Exception ex)
            {
                // The exception from one observer's OnNext is reported to all registered
                // observers, not only the one that threw.
                ErrorOccurred(ex);
            }
        }

        protected void ErrorOccurred(Exception exception)
        {
            foreach (var (observer, _) in _observers)
            {
                observer.OnError(exception);
            }
        }

        /// <summary>Called when [completed].</summary>
        protected void NotifyCompleted()
        {
            // Observers stay registered after completion; only disposing their Subscription
            // removes them.
            foreach (var (observer, _) in _observers)
            {
                observer.OnCompleted();
            }
        }

        protected sealed class Subscription : IDisposable
        {
            private readonly IDictionary<IObserver<T>, Lazy<Subscription>> _observers;
            private readonly IObserver<T> _observer;

            public Subscription(IDictionary<IObserver<T>, Lazy<Subscription>> observers, IObserver<T> observer)
            {
                _observers = Check.NotNull(observers, nameof(observers));
                _observer = Check.NotNull(observer, nameof(observer));
            }

            public void Dispose()
            {
                // Removes from the outer class's own dictionary, reached through its IDictionary
                // view.
                _observers.Remove(_observer);
            }
        }
    }
}
