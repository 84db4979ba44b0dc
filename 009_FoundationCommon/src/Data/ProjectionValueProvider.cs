using System;
using System.Collections.Generic;
using System.Threading;
using Foundation.Annotations;

namespace Foundation.Common.Data
{
    /// <inheritdoc />
    /// <summary>
    /// Provides a mechanism for supporting value providers and event for notifying the changes of
    /// underlying value.
    /// </summary>
    /// <remarks>
    /// The value of this instance is updated as soon as the change event emitted so this instance
    /// can be used by subscribers to <see cref="ValueChanged" /> to get fresh value.
    /// </remarks>
    public sealed class ProjectionValueProvider<TSource, TResult> : IValueProvider<TResult>, IValueChangedProvider<TResult>, IDisposable
    {
        private static readonly IEqualityComparer<TResult> Comparer = EqualityComparer<TResult>.Default;

        private EventHandler<ValueEventArgs<TResult>> _valueChanged;
        private TResult _value;

        /// <param name="source">An underlying <see cref="IValueProvider{T}" /> instance that is the source for
        /// value changes.</param>
        /// <param name="projector">A delegate that is used to transform source value <see cref="IValueProvider{T}.Value" />.</param>
        /// <exception cref="T:System.ArgumentNullException">
        /// Either <paramref name="source" /> or <paramref name="projector" />
        /// argument is <c>null</c>.
        /// </exception>
        public ProjectionValueProvider(IValueProvider<TSource> source, Func<TSource, TResult> projector)
        {
            // Projector runs once here on the current source value, after subscribing, so a change
            // raised in between is not lost although it may be projected twice.
            Source = Check.NotNull(source, nameof(source));
            Projector = Check.NotNull(projector, nameof(projector));

            if (Source is IValueChangedProvider<TSource> provider)
                provider.ValueChanged += Provider_ValueChanged;

            Value = Projector(Source.Value);
        }

        /// <inheritdoc />
        public event EventHandler<ValueEventArgs<TResult>> ValueChanged
        {
            // Lock-free add and remove retry the compare-exchange until no other thread has
            // replaced the handler list between read and write, so concurrent subscriptions are
            // never lost.
            add
            {
                EventHandler<ValueEventArgs<TResult>> invocationList, current;
                do
                {
                    current = _valueChanged;
                    invocationList = (EventHandler<ValueEventArgs<TResult>>)Delegate.Combine(current, value);
                }
                while (Interlocked.CompareExchange(ref _valueChanged, invocationList, current) != current);
            }
            remove
            {
                EventHandler<ValueEventArgs<TResult>> invocationList, current;
                do
                {
                    current = _valueChanged;
                    invocationList = (EventHandler<ValueEventArgs<TResult>>)Delegate.Remove(current, value);
                }
                while (Interlocked.CompareExchange(ref _valueChanged, invocationList, current) != current);
            }
        }

        /// <inheritdoc />
        public TResult Value
        {
            get => _value;
            private set => _value = value;
        }

        /// <summary>
        /// Gets the underlying value provider that is used as the data source.
        /// </summary>
        private IValueProvider<TSource> Source { get; }

        /// <summary>
        /// Gets a function delegate that is used to project this instance values.
        /// </summary>
        private Func<TSource, TResult> Projector { get; }

        /// <summary>
        /// Releases the resources used by this instance.
        /// </summary>
        public void Dispose()
        {
            // Disposing only detaches from the source; Value keeps the last projected result and
            // later source changes are no longer observed.
            if (Source is IValueChangedProvider<TSource> provider)
                provider.ValueChanged -= Provider_ValueChanged;
        }

        private void Provider_ValueChanged(object sender, ValueEventArgs<TSource> e)
        {
            var newValue = Projector(e.Value);

            // Results equal under the default comparer are dropped, so subscribers see only real
            // changes; for example, a projection of 3 and 5 to "odd" raises nothing.
            if (Comparer.Equals(Value, newValue))
                return;

            // Value is updated before the event fires so handlers reading Value see the new
            // result.
            Value = newValue;
            _valueChanged.SafeEmit(this, newValue);
        }
    }
}
