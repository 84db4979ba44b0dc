using System;
using System.Collections.Generic;
using Foundation.Annotations;
using Foundation.Common.Extensions;
using Foundation.Common.Runtime;

namespace Foundation.Common.Collections
{
    /// <summary>
    /// Defines extension methods on <see cref="IObservableReadOnlyCollection{T}"/> instances
    /// </summary>
    [PublicAPI]
    public static class ObservableCollectionExtensions
    {
        /// <summary>
        /// Creates a new <see cref="IObservableReadOnlyCollection{T}"/> by transforming the output of the source with the specified selector
        /// </summary>
        /// <param name="source">The source</param>
        /// <param name="selector">The selector</param>
        /// <param name="onSourceItemRemoved">An <see cref="Action{T}"/> that allows access to the target item after the source item has been removed</param>
        /// <param name="disposeSource">Apply true if the source should be disposed when the target is disposed; false otherwise.</param>
        public static IObservableReadOnlyCollection<TOut> Select<TIn, TOut>(
            this IObservableReadOnlyCollection<TIn> source,
            Func<TIn, TOut> selector,
            Action<TOut> onSourceItemRemoved,
            bool disposeSource = false)
        {
            // Adapts the one-argument callback to the two-argument overload, dropping the source
            // item.
            return source.Select(selector, (_, targetItem) => onSourceItemRemoved(targetItem), disposeSource);
        }

        /// <summary>
        /// Creates a new <see cref="IObservableReadOnlyCollection{T}"/> by transforming the output of the source with the specified selector
        /// </summary>
        /// <param name="source">The source</param>
        /// <param name="selector">The selector</param>
        /// <param name="onSourceItemRemoved">An <see cref="Action{T,T}"/> that allows access to the source and target item after the source has been removed</param>
        /// <param name="disposeSource">Apply true if the source should be disposed when the target is disposed; false otherwise.</param>
        public static IObservableReadOnlyCollection<TOut> Select<TIn, TOut>(
            this IObservableReadOnlyCollection<TIn> source,
            Func<TIn, TOut> selector,
            Action<TIn, TOut> onSourceItemRemoved,
            bool disposeSource = false)
        {
            // TransformingObservableList is shown only by its use here; the selector runs per
            // source item and the callback runs with both items on removal.
            var target = new TransformingObservableList<TIn, TOut>(source, selector, onSourceItemRemoved);

            // Only when asked does the source share the target's lifetime; otherwise the caller
            // still owns the source and must dispose it.
            if (disposeSource)
                source.DisposeWith(target);

            return target;
        }

        /// <summary>
        /// Creates a new <see cref="IObservableReadOnlyCollection{T}"/> by filtering the output of the source with the specified filter
        /// </summary>
        /// <param name="source">The source</param>
        /// <param name="filter">The filter</param>
        /// <param name="equalityComparer">An <see cref="IEqualityComparer{T}"/> used to determine if items are equal or not. If no <see cref="IEqualityComparer{T}"/> is specified, the <see cref="EqualityComparer{T}.Default"/> will be used.</param>
        /// <param name="refreshToken">An optional <see cref="RefreshToken"/> that can be used to force an <see cref="ObservableReadOnlyCollection{T}"/> to refresh from its data source.</param>
        /// <param name="disposeSource">Apply true if the source should be disposed when the target is disposed; false otherwise.</param>
        public static IObservableReadOnlyCollection<T> Filter<T>(
            this IObservableReadOnlyCollection<T> source,
            Func<T, bool> filter,
            IEqualityComparer<T>? equalityComparer = null,
            RefreshToken? refreshToken = null,
            bool disposeSource = false) where T : class
        {
            // The filter is checked inside the FilteredObservableList constructor, which also
            // loads the filtered items right away.
            var target = new FilteredObservableList<T>(source, filter, equalityComparer, refreshToken);

            if (disposeSource)
                source.DisposeWith(target);

            return target;
        }

        /// <summary>
        /// Creates a new <see cref="IObservableReadOnlyCollection{T}"/> by sorting the output of the source with the specified <see cref="IComparer{T}"/>
        /// </summary>
        /// <param name="source">The source</param>
        /// <param name="comparer">The <see cref="IComparer{T}"/> used to determine how to sort the <see cref="ObservableReadOnlyCollection{T}"/></param>
        /// <param name="equalityComparer">An <see cref="IEqualityComparer{T}"/> used to determine if items are equal or not. If no <see cref="IEqualityComparer{T}"/> is specified, the <see cref="EqualityComparer{T}.Default"/> will be used.</param>
        /// <param name="refreshToken">An optional <see cref="RefreshToken"/> that can be used to force an <see cref="ObservableReadOnlyCollection{T}"/> to refresh from its data source.</param>
        /// <param name="disposeSource">Apply true if the source should be disposed when the target is disposed; false otherwise.</param>
        public static IObservableReadOnlyCollection<T> OrderBy<T>(
            this IObservableReadOnlyCollection<T> source,
            IComparer<T> comparer,
            IEqualityComparer<T>? equalityComparer = null,
            RefreshToken? refreshToken = null,
            bool disposeSource = false) where T : class
        {
            // The comparer decides order, while the equality comparer decides which items count as
            // the same when syncing with the source.
            var target = new SortedObservableList<T>(source, comparer, equalityComparer, refreshToken);

            if (disposeSource)
                source.DisposeWith(target);

            return target;
        }

        /// <summary>
        /// Creates a new <see cref="IObservableReadOnlyCollection{T}"/> by sorting the output of the source with a selector that returns the key to sort by in ascending mode
        /// </summary>
        /// <param name="source">The source</param>
        /// <param name="keySelector">The keySelector</param>
        /// <param name="equalityComparer">An <see cref="IEqualityComparer{T}"/> used to determine if items are equal or not. If no <see cref="IEqualityComparer{T}"/> is specified, the <see cref="EqualityComparer{T}.Default"/> will be used.</param>
        /// <param name="refreshToken">An optional <see cref="RefreshToken"/> that can be used to force an <see cref="ObservableReadOnlyCollection{T}"/> to refresh from its data source.</param>
        /// <param name="disposeSource">Apply true if the source should be disposed when the target is disposed; false otherwise.</param>
        public static IObservableReadOnlyCollection<T> OrderBy<T, TKey>(
            this IObservableReadOnlyCollection<T> source,
            Func<T, TKey> keySelector,
            IEqualityComparer<T>? equalityComparer = null,
            RefreshToken? refreshToken = null,
            bool disposeSource = false) where T : class
        {
            // Checked eagerly, because the lambda below would only throw when the first comparison
            // runs.
            keySelector.NotNull(nameof(keySelector));

            // ReSharper disable once RedundantTypeArgumentsOfMethod
            var comparer = Comparer<T>.Create((x, y) => Comparer<TKey>.Default.Compare(keySelector(x), keySelector(y)));
            return source.OrderBy(comparer, equalityComparer, refreshToken, disposeSource);
        }

        /// <summary>
        /// Creates a new <see cref="IObservableReadOnlyCollection{T}"/> by sorting the output of the source with a selector that returns the key to sort by in descending mode
        /// </summary>
        /// <param name="source">The source</param>
        /// <param name="keySelector">The keySelector</param>
        /// <param name="equalityComparer">An <see cref="IEqualityComparer{T}"/> used to determine if items are equal or not. If no <see cref="IEqualityComparer{T}"/> is specified, the <see cref="EqualityComparer{T}.Default"/> will be used.</param>
        /// <param name="refreshToken">An optional <see cref="RefreshToken"/> that can be used to force an <see cref="ObservableReadOnlyCollection{T}"/> to refresh from its data source.</param>
        /// <param name="disposeSource">Apply true if the source should be disposed when the target is disposed; false otherwise.</param>
        public static IObservableReadOnlyCollection<T> OrderByDescending<T, TKey>(
            this IObservableReadOnlyCollection<T> source,
            Func<T, TKey> keySelector,
            IEqualityComparer<T>? equalityComparer = null,
            RefreshToken? refreshToken = null,
            bool disposeSource = false) where T : class
        {
            keySelector.NotNull(nameof(keySelector));

            // ReSharper disable once RedundantTypeArgumentsOfMethod
            var comparer = Comparer<T>.Create((x, y) => Comparer<TKey>.Default.Compare(keySelector(y), keySelector(x)));
            return source.OrderBy(comparer, equalityComparer, refreshToken, disposeSource);
        }

        /// <summary>
        /// Links the lifetime of the specified <see cref="object"/> instance to the lifetime of the specified <see cref="INotifyDisposed"/>. Upon disposal of the <see cref="INotifyDisposed"/>, the <see cref="object"/> instance will be disposed as well
        /// </summary>
        private static void DisposeWith(this object? @this, INotifyDisposed disposable)
        {
            // Objects that are not IDisposable, including null, are ignored and nothing is
            // subscribed.
            if (@this is IDisposable d)
            {
                // The handler is assigned to a variable first so the lambda can refer to itself
                // and unsubscribe.
                EventHandler? handler = null;
                handler = (_, _) =>
                {
                    // Unsubscribing before Dispose lets the target stop holding the source, and
                    // keeps a second Disposed event from disposing it again.
                    disposable.Disposed -= handler; // Avoid flooding and memory leaks
                    d.Dispose();
                };
                disposable.Disposed += handler;
            }
        }
    }
}
