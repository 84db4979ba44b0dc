/*
 * Passes a value on only when its selected key differs, by the given comparer, from the key of the
 * last value pushed; the first value always passes.
 */
using System;
using System.Collections.Generic;
using Foundation.Annotations;

namespace Foundation.Common.Reactive
{
    internal sealed class DistinctUntilChangedObservable<T, TKey> : ProxyObserver<T, T>
    {
        private readonly Func<T, TKey> keySelector;
        private readonly IEqualityComparer<TKey> comparer;

        private TKey lastPushedValue;
        /// <summary>
        /// Needed because default(TKey) can be a real key, such as 0 for int, which would otherwise
        /// block a first value with that key.
        /// </summary>
        private bool hasPushedValue;

        public DistinctUntilChangedObservable(IObservable<T> source, Func<T, TKey> keySelector, IEqualityComparer<TKey> comparer) : base(source)
        {
            Check.NotNull(keySelector, nameof(keySelector));
            Check.NotNull(comparer, nameof(comparer));

            this.keySelector = keySelector;
            this.comparer = comparer;

            lastPushedValue = default;
        }

        public override void OnNext(T value)
        {
            var key = keySelector(value);

            // Keys 1, 1, 2, 1 push the first, third and fourth values; only consecutive repeats
            // are dropped.
            if (!hasPushedValue || !comparer.Equals(lastPushedValue, key))
            {
                lastPushedValue = key;
                hasPushedValue = true;

                Push(value);
            }
        }
    }
}
