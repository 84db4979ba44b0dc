/*
 * Keeps a list that mirrors the source collection in the order the given comparer defines. OrderBy
 * is stable, so items the comparer ranks as equal keep their source order.
 */
using System.Collections.Generic;
using System.Linq;

using Foundation.Annotations;

namespace Foundation.Common.Collections
{
	public sealed class SortedObservableList<T> : SynchronizedObservableList<T>
	{
		public SortedObservableList(IObservableReadOnlyCollection<T> source, IComparer<T> comparer, IEqualityComparer<T> equalityComparer = null, RefreshToken refreshToken = null) : base(source, equalityComparer, refreshToken)
		{
			Check.NotNull(comparer, nameof(comparer));

			_comparer = comparer;

			Refresh();
		}

		protected override IEnumerable<T> Synchronize(IEnumerable<T> source)
		{
			return source.OrderBy(_ => _, _comparer);
		}

		private readonly IComparer<T> _comparer;
	}
}
