/*
 * Brings a target list to the same contents and order as a new item list, editing it in place, and
 * returns the collection-change events that replay each edit. Synchronize walks both lists index
 * by index. At each mismatch it tries a removal, then an insertion, then a move. Each helper edits
 * the target list directly, so later indices see the already-edited list. Two hash sets built with
 * the caller's comparer answer membership checks, and the Optional record marks an index past the
 * end of either list.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

using Foundation.Annotations;

namespace Foundation.Common.Collections
{
	internal static class ObservableReadOnlyCollectionHelpers<T>
	{
		public static IEnumerable<NotifyCollectionChangedEventArgs> Synchronize(IList<T> targetList, IReadOnlyList<T> newItems, IEqualityComparer<T> equalityComparer)
		{
			Check.NotNull(targetList, nameof(targetList));
			Check.NotNull(newItems, nameof(newItems));
			Check.NotNull(equalityComparer, nameof(equalityComparer));

			var targetSet = new HashSet<T>(targetList, equalityComparer);
			var newItemsSet = new HashSet<T>(newItems, equalityComparer);
			var notifications = new List<NotifyCollectionChangedEventArgs>();

			// The bound is re-read on every pass because removals and insertions change the
			// target's length.
			for (var index = 0; index < System.Math.Max(targetList.Count, newItems.Count); index++)
			{
				var currentItem = index < targetList.Count ? new Optional(targetList[index]) : Optional.None;
				var newItem = index < newItems.Count ? new Optional(newItems[index]) : Optional.None;

				if (SameItem(currentItem, newItem, equalityComparer))
					continue;

				// Removal is tried first, and it rewinds index so the item that slides into this
				// slot is compared again.
				if (Remove(currentItem, newItems, targetList, newItemsSet, targetSet, notifications, ref index))
					continue;

				if (Add(newItem, index, targetList, targetSet, notifications))
					continue;	

				// Reached only when both items exist and each appears in the other list, so only
				// their order differs. For target [A,B] and new [B,A], B sits at index 1, so A is
				// moved from 0 to 1 and the next pass matches.
				Move(newItem, currentItem, targetList, index, newItems.ToList(), notifications);
			}

			return notifications;
		}

		private static void Move(Optional newItem, Optional currentItem, IList<T> currentList, int index, IList<T> allItems, IList<NotifyCollectionChangedEventArgs> notifications)
		{
			if (newItem.HasValue && currentItem.HasValue)
			{
				//In case we are lucky and the item was just moved
				var currentIndex = currentList.IndexOf(newItem.Value);
				if (currentIndex == index + 1)
				{
					var newIndex = allItems.IndexOf(currentItem.Value);
					Move(index, newIndex, currentItem.Value);
				}
				else
				{
					Move(currentIndex, index, newItem.Value);
				}
			}

			void Move(int from, int to, T item)
			{
				currentList.RemoveAt(from);
				currentList.Insert(to, item);
				// The event arguments take the new index before the old one.
				notifications.Add(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Move, item, to, from));
			}
		}

		/// <summary>
		/// The set passed in is the target's own set, so an item is inserted when the target lacks
		/// it or the target has run out of items.
		/// </summary>
		private static bool Add(Optional newItem, int index, IList<T> currentList, ISet<T> newCollectionSet, IList<NotifyCollectionChangedEventArgs> notifications)
		{
			if (newItem.HasValue && (index >= currentList.Count || !newCollectionSet.Contains(newItem.Value)))
			{
				currentList.Insert(index, newItem.Value);
				newCollectionSet.Add(newItem.Value);
				notifications.Add(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, newItem.Value, index));
				return true;
			}
			return false;
		}

		private static bool SameItem(Optional currentItem, Optional newItem, IEqualityComparer<T> equalityComparer)
		{
			return currentItem.HasValue && newItem.HasValue && equalityComparer.Equals(currentItem.Value, newItem.Value);
		}

		private static bool Remove(Optional currentItem, IReadOnlyList<T> newCollection, IList<T> currentList, ISet<T> newCollectionSet, ISet<T> currentListSet, IList<NotifyCollectionChangedEventArgs> notifications, ref int index)
		{
			if (currentItem.HasValue && (index >= newCollection.Count || (index < currentList.Count && !newCollectionSet.Contains(currentItem.Value))))
			{
				currentList.RemoveAt(index);
				currentListSet.Remove(currentItem.Value);
				notifications.Add(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, currentItem.Value, index));
				index--;
				return true;

			}
			return false;
		}

		/// <summary>
		/// Separates an index with no element from an element that is itself null or default.
		/// </summary>
		private sealed record Optional
		{
			public static readonly Optional None = new Optional();

			public Optional(T value)
			{
				_value = value;
				_hasValue = true;
			}

			private Optional()
			{
				_hasValue = false;
			}

			public T Value
			{
				get
				{
					var value = _value;
					// A null item is a valid value here, so Value throws only when HasValue is
					// false.
					if (!_hasValue)
					{
						throw new InvalidOperationException();
					}
					return value;
				}
			}

			public bool HasValue => _hasValue;

			private readonly T _value;
			private readonly bool _hasValue;
		}
	}
}
