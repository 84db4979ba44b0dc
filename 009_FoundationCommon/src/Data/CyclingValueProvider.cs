using System;
using System.Collections.Generic;
using System.Threading;

namespace Foundation.Common.Data
{
    /// <summary>
    /// Provides the items of a list one at a time; <see cref="Cycle" /> moves to the next one,
    /// after the last back to the first, and tells of the change.
    /// </summary>
    public sealed class CyclingValueProvider<T> : IValueProvider<T>, IValueChangedProvider<T>, IDisposable
    {
        private readonly IReadOnlyList<T> _items;
        private int _index;

        public CyclingValueProvider(IReadOnlyList<T> items)
        {
            _items = items ?? throw new ArgumentNullException(nameof(items));
            if (_items.Count == 0)
                throw new ArgumentException("At least one item is needed.", nameof(items));
        }

        public event EventHandler<ValueEventArgs<T>> ValueChanged;

        public T Value => _items[Volatile.Read(ref _index)];

        public T Cycle()
        {
            int current, next;
            do
            {
                current = Volatile.Read(ref _index);
                next = (current + 1) % _items.Count;
            }
            while (Interlocked.CompareExchange(ref _index, next, current) != current);

            var value = _items[next];
            ValueChanged.SafeEmit(this, value);
            return value;
        }

        public void Dispose()
        {
            ValueChanged = null;
        }
    }
}
