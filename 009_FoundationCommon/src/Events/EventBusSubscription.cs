/*
 * Wraps an event bus subscription so that disposing it releases the held disposable and then runs
 * the unsubscribe callback, at most once per instance.
 */
using System;
using Foundation.Annotations;

namespace Foundation.Common.Events
{
    internal sealed class EventBusSubscription : ISubscription
    {
        private readonly IDisposable _subscriptionDisposable;
        private readonly Action _unsubscribeAction;
        private bool _isDisposed;
        private readonly Guid _id;

        public EventBusSubscription(Guid id, IDisposable disposable, Action unsubscribeAction)
        {
            _id = id;
            _subscriptionDisposable = Check.NotNull(disposable, nameof(disposable));
            _unsubscribeAction = Check.NotNull(unsubscribeAction, nameof(unsubscribeAction));
        }

        public Guid Id => _id;

        public void Dispose()
        {
            // The flag is set only after both calls finish, so if either throws, a later Dispose
            // runs both again.
            if (_isDisposed) return;

            _subscriptionDisposable.Dispose();
            _unsubscribeAction.Invoke();

            _isDisposed = true;
        }
    }
}
