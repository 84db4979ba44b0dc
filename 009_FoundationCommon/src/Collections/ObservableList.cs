using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Foundation.Annotations;
using Foundation.Common.Extensions;

namespace Foundation.Common.Collections
{
    /// <summary>
    /// Provides an observable list.
    /// </summary>
    /// <typeparam name="T">The type of the elements contained</typeparam>
    [PublicAPI]
    public sealed class ObservableList<T> : ObservableCollection<T>, IObservableReadOnlyCollection<T>
    {
        /// <inheritdoc />
        public bool IsSynchronized => true;

        /// <summary>
        /// Uses the Collection&lt;T&gt; sync object so the lock methods below and outside code that
        /// locks ICollection.SyncRoot share one lock.
        /// </summary>
        private object SyncRoot => ((ICollection)this).SyncRoot;

        /// <summary>
        /// Adds the range of items of another collection to this <see cref="ObservableList{T}"/>
        /// </summary>
        public void AddRange(IEnumerable<T> items)
        {
            items.NotNull(nameof(items));

            // Copied before taking the lock, so a lazy sequence is run once, outside the lock, and
            // the event gets a fixed list.
            T[] added_items = items.ToArray();

            // Items are added straight to Items, which skips InsertItem and its per-item events;
            // one Add event is raised instead.
            lock (SyncRoot)
            {
                foreach (var item in added_items)
                    Items.Add(item);
            }

            // The start index is where the block begins; with 4 existing and 3 added items, Count
            // is 7, so the index is 7 - 3 = 4. The event is raised outside the lock.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, (IList)added_items, Items.Count - added_items.Length));
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
        }

        /// <summary>
        /// Resets the collection by making it identical to another collection. This method resets the reference of this ObservableCollection only and avoid <see cref="INotifyCollectionChanged.CollectionChanged"/> to be totally reset.
        /// </summary>
        /// <param name="items">The items with which the collection has to be reset</param>
        public void Reset(IEnumerable<T> items)
        {
            items.NotNull(nameof(items));

            IEnumerable<NotifyCollectionChangedEventArgs> collection_changed_event_infos;

            lock (SyncRoot)
            {
                // Works out the difference as separate change events instead of one Reset, so
                // views only update the items that changed.
                collection_changed_event_infos = ObservableReadOnlyCollectionHelpers<T>.Synchronize(Items, items.ToReadOnlyList(), EqualityComparer<T>.Default);
            }

            // Count is raised before the item events, which are raised after the lock is released
            // so handlers never run while it is held.
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));

            foreach (var item in collection_changed_event_infos)
                OnCollectionChanged(item);
        }

        #region Overrides of Collection<T>

        /// <inheritdoc />
        protected override void ClearItems()
        {
            lock (SyncRoot) base.ClearItems();
        }

        /// <inheritdoc />
        protected override void InsertItem(int index, T item)
        {
            lock (SyncRoot) base.InsertItem(index, item);
        }

        /// <inheritdoc />
        protected override void MoveItem(int oldIndex, int newIndex)
        {
            lock (SyncRoot) base.MoveItem(oldIndex, newIndex);
        }

        /// <inheritdoc />
        protected override void RemoveItem(int index)
        {
            lock (SyncRoot) base.RemoveItem(index);
        }

        /// <inheritdoc />
        protected override void SetItem(int index, T item)
        {
            lock (SyncRoot) base.SetItem(index, item);
        }

        #endregion
    }
}
