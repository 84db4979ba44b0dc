using System;
using System.Collections.Generic;
using System.Linq;
using Foundation.Annotations;

namespace Foundation.Common.Collections
{
    /// <summary>
    /// A modified view of another <see cref="IObservableReadOnlyCollection{T}"/>. 
    /// <see cref="Synchronize(IEnumerable{T})"/> filters the items of the source collection with the specified filter delegate. 
    /// Note that you can force this <see cref="ObservableReadOnlyCollection{T}"/> to refresh its data source and its filter by executing <see cref="ObservableReadOnlyCollection{T}.Refresh()"/>.
    /// </summary>
    public sealed class FilteredObservableList<T> : SynchronizedObservableList<T>
    {
        /// <summary>
        /// Predicate applied to every source item; items returning true are kept, in source order.
        /// </summary>
        private readonly Func<T, bool> m_Filter;

        /// <summary>
        /// Returns an <see cref="SynchronizedObservableList{T}"/> by filtering the items of another <see cref="IObservableReadOnlyCollection{T}"/>.
        /// </summary>
        /// <param name="source">The source</param>
        /// <param name="filter">The filter to apply</param>
        /// <param name="equalityComparer">An <see cref="IEqualityComparer{T}"/> used to determine if items are equal or not. If no <see cref="IEqualityComparer{T}"/> is specified, the <see cref="EqualityComparer{T}.Default"/> will be used.</param>
        /// <param name="refreshToken">An optional <see cref="RefreshToken"/> that can be used to force an <see cref="ObservableReadOnlyCollection{T}"/> to refresh from its data source.</param>
        public FilteredObservableList(IObservableReadOnlyCollection<T> source, Func<T, bool> filter, IEqualityComparer<T>? equalityComparer = null, RefreshToken? refreshToken = null) : base(source, equalityComparer, refreshToken)
        {
            // Checked here rather than at use, because Refresh below would otherwise fail later
            // with a less clear error.
            filter.NotNull(nameof(filter));

            m_Filter = filter;

            // Refresh must run after m_Filter is set, since it calls Synchronize, which uses the
            // filter; calling it earlier would filter with null.
            Refresh();
        }

        /// <inheritdoc />
        protected override IEnumerable<T> Synchronize(IEnumerable<T> source) => source.Where(m_Filter);
    }
}
