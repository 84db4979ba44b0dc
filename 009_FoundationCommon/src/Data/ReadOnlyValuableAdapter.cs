/*
 * Wraps an IValuable<T> so callers can read its value and watch its changes but never assign it.
 * Handlers added to ValueChanged go through an event proxy that was given this class's Subscribe
 * and Unsubscribe methods for the wrapped instance.
 */
using System;
using Foundation.Annotations;
using Foundation.Common.Extensions;

namespace Foundation.Common.Data
{
    [System.Diagnostics.DebuggerDisplay("Value = {Value}")]
    internal sealed class ReadOnlyValuableAdapter<T> : Valuable<T>
    {
        private readonly IValuable<T> _service;
        private readonly RefCountEventProxy<ValueEventArgs<T>> _eventProxy;

        public ReadOnlyValuableAdapter(IValuable<T> valuable)
        {
            _service = Check.NotNull(valuable, nameof(valuable));
            _eventProxy = new RefCountEventProxy<ValueEventArgs<T>>(Subscribe, Unsubscribe, this);
        }

        public override event EventHandler<ValueEventArgs<T>> ValueChanged
        {
            add => _eventProxy.Event += value;
            remove => _eventProxy.Event -= value;
        }

        public override T Value
        {
            // Each read goes to the wrapped instance, so no value is cached here.
            get => _service.Value;
            // Every assignment throws InvalidOperationException.
            set => throw new InvalidOperationException("Cannot set value in read-only mode");
        }

        private void Subscribe(EventHandler<ValueEventArgs<T>> c) => _service.ValueChanged += c;
        private void Unsubscribe(EventHandler<ValueEventArgs<T>> c) => _service.ValueChanged -= c;
    }
}
