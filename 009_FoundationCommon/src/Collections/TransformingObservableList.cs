/*
 * Keeps an observable list of converted items in step with an observable source list, and passes
 * each original/converted pair to a callback when that pair leaves. The constructor fills the
 * lists from the source, then subscribes to source changes. Each change is applied by index, under
 * the destination's sync root, to both the converted list and a parallel copy of the source items.
 * Destination change events are re-raised with this instance as sender. The IList mutators throw,
 * so the source is the only way in. Dispose unsubscribes and raises Disposed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using Foundation.Annotations;

namespace Foundation.Common.Collections
{
	public sealed class TransformingObservableList<TIn, TOut> : IObservableReadOnlyCollection<TOut>, IList, INotifyDisposed
	{
		private readonly IObservableReadOnlyCollection<TIn> _source;
		private readonly Func<TIn, TOut> _selector;
		private readonly Action<TIn, TOut> _onSourceItemRemoved;
		private readonly ObservableList<TOut> _destination;
		/// <summary>
		/// Source items kept at the same indexes as _destination, so the removal callback can get
		/// each original item with its converted one.
		/// </summary>
		private readonly List<TIn> _trueSource;

		private NotifyCollectionChangedEventHandler _collectionChanged;
		private PropertyChangedEventHandler _propertyChanged;
		private EventHandler _disposed;

		public TransformingObservableList(IObservableReadOnlyCollection<TIn> source,
			Func<TIn, TOut> selector,
			Action<TIn, TOut> onSourceItemRemoved)
		{
			Check.NotNull(source, nameof(source));
			Check.NotNull(selector, nameof(selector));
			Check.NotNull(onSourceItemRemoved, nameof(onSourceItemRemoved));

			_source = source;
			_selector = selector;
			_onSourceItemRemoved = onSourceItemRemoved;
			_destination = new ObservableList<TOut>();
			_trueSource = new List<TIn>();

			// Filling happens before subscribing, so the initial items raise no forwarded events
			// of their own.
			InitializeFromSource();

			_source.CollectionChanged += OnSourceCollectionChanged;
			// Every insert, replace, move or remove on _destination reaches CollectionChanged
			// subscribers through this handler.
			_destination.CollectionChanged += OnDestinationCollectionChanged;
		}

		public event NotifyCollectionChangedEventHandler CollectionChanged
		{
			add => _collectionChanged += value;
			remove => _collectionChanged -= value;
		}

		public event PropertyChangedEventHandler PropertyChanged
		{
			add => _propertyChanged += value;
			remove => _propertyChanged -= value;
		}

		public event EventHandler Disposed
		{
			add => _disposed += value;
			remove => _disposed -= value;
		}

		public object SyncRoot => ((ICollection) _destination).SyncRoot;

		public int Count
		{
			get
			{
				lock( SyncRoot )
				{
					return _destination.Count;
				}
			}
		}

		/// <summary>
		/// Items still held are not passed to the removal callback here.
		/// </summary>
		public void Dispose()
		{
			_source.CollectionChanged -= OnSourceCollectionChanged;
			_destination.CollectionChanged -= OnDestinationCollectionChanged;

			_disposed?.Invoke( this, EventArgs.Empty );
		}

		public IEnumerator<TOut> GetEnumerator()
		{
			lock( SyncRoot )
			{
				return _destination.GetEnumerator();
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>
		/// Count change is raised only for Add, Remove and Reset, since Replace and Move leave the
		/// count unchanged.
		/// </summary>
		private void OnSourceCollectionChanged( object sender, NotifyCollectionChangedEventArgs e )
		{
#pragma warning disable S3877
			switch( e.Action )
			{
				case NotifyCollectionChangedAction.Add:
					ApplyChangeAdd( e );
					RaisePropertyChanged( nameof(Count) );
					break;

				case NotifyCollectionChangedAction.Replace:
					ApplyChangeReplace( e );
					break;

				case NotifyCollectionChangedAction.Move:
					ApplyChangeMove( e );
					break;

				case NotifyCollectionChangedAction.Remove:
					ApplyChangeRemove( e );
					RaisePropertyChanged( nameof(Count) );
					break;

				case NotifyCollectionChangedAction.Reset:
					ApplyChangeReset();
					RaisePropertyChanged( nameof(Count) );
					break;

				default:
					throw new InvalidEnumArgumentException( nameof(e), (int) e.Action, typeof(NotifyCollectionChangedAction) );
			}
#pragma warning restore S3877
		}

		private void OnDestinationCollectionChanged( object sender, NotifyCollectionChangedEventArgs e )
		{
			_collectionChanged?.Invoke( this, e );
		}

		/// <summary>
		/// Items go to consecutive indexes: two new items at NewStartingIndex 2 land at 2 and 3 in
		/// both lists, each converted by the selector as it is inserted.
		/// </summary>
		private void ApplyChangeAdd( NotifyCollectionChangedEventArgs c )
		{
			lock( SyncRoot )
			{
				int index = c.NewStartingIndex;

				foreach( TIn item in c.NewItems )
				{
					int inIndex = index++;

					_trueSource.Insert( inIndex, item );
					_destination.Insert( inIndex, _selector( item ) );
				}
			}
		}

		/// <summary>
		/// For each slot, the callback gets the outgoing pair before it is overwritten, then the
		/// new item is stored and converted in place.
		/// </summary>
		private void ApplyChangeReplace( NotifyCollectionChangedEventArgs c )
		{
			lock( SyncRoot )
			{
				int sourceIndex = c.NewStartingIndex;

				foreach( TIn item in c.NewItems )
				{
					_onSourceItemRemoved( _trueSource[sourceIndex], _destination[sourceIndex] );

					_trueSource[sourceIndex] = item;
					_destination[sourceIndex] = _selector( item );
					++sourceIndex;
				}
			}
		}

		/// <summary>
		/// Only the first old item's position is used. The converted item is moved rather than
		/// rebuilt, so the selector is not called.
		/// </summary>
		private void ApplyChangeMove( NotifyCollectionChangedEventArgs c )
		{
			lock( SyncRoot )
			{
				TIn item = _trueSource[c.OldStartingIndex];
				_trueSource.RemoveAt( c.OldStartingIndex );
				_trueSource.Insert( c.NewStartingIndex, item );

				_destination.Move( c.OldStartingIndex, c.NewStartingIndex );
			}
		}

		/// <summary>
		/// Every item is removed at the same OldStartingIndex because later items shift down. Two
		/// items from index 3 are both taken at 3. The callback runs after the pair is gone from
		/// both lists, using the item from OldItems.
		/// </summary>
		private void ApplyChangeRemove( NotifyCollectionChangedEventArgs c )
		{
			lock( SyncRoot )
			{
				foreach( TIn item in c.OldItems )
				{
					TOut convertedItem = _destination[c.OldStartingIndex];

					_trueSource.RemoveAt( c.OldStartingIndex );
					_destination.RemoveAt( c.OldStartingIndex );

					_onSourceItemRemoved( item, convertedItem );
				}
			}
		}

		/// <summary>
		/// The callback sees every old pair first. Then both lists are rebuilt from the source's
		/// current contents, each item converted again.
		/// </summary>
		private void ApplyChangeReset()
		{
			lock( SyncRoot )
			{
				BeforeSourceReset();

				_trueSource.Clear();
				_destination.Clear();

				InitializeFromSource();
			}
		}

		private void InitializeFromSource()
		{
			// The source's sync root is used only when it reports being synchronized; otherwise a
			// fresh object is locked, which excludes nothing.
			lock( _source is ICollection collection && collection.IsSynchronized ? collection.SyncRoot : new object() )
			{
				foreach( TIn item in _source )
				{
					_trueSource.Add( item );
					_destination.Add( _selector( item ) );
				}
			}
		}

		/// <summary>
		/// Walks _trueSource with a running index into _destination, relying on the two lists
		/// having equal length and order.
		/// </summary>
		private void BeforeSourceReset()
		{
			int index = 0;

			foreach( TIn item in _trueSource )
			{
				_onSourceItemRemoved( item, _destination[index++] );
			}
		}

		/// <summary>
		/// Writes through IList throw InvalidOperationException, matching IsReadOnly being true.
		/// </summary>
		int IList.Add( object value )
		{
			throw new InvalidOperationException();
		}

		bool IList.Contains( object value )
		{
			lock( SyncRoot )
			{
				return ((IList) _destination).Contains( value );
			}
		}

		void IList.Clear()
		{
			throw new InvalidOperationException();
		}

		int IList.IndexOf( object value )
		{
			lock( SyncRoot )
			{
				return ((IList) _destination).IndexOf( value );
			}
		}

		void IList.Insert( int index, object value )
		{
			throw new InvalidOperationException();
		}

		void IList.Remove( object value )
		{
			throw new InvalidOperationException();
		}

		void IList.RemoveAt( int index )
		{
			throw new InvalidOperationException();
		}

		void ICollection.CopyTo( Array array, int index )
		{
			lock( SyncRoot )
			{
				((ICollection) _destination).CopyTo( array, index );
			}
		}

		/// <summary>
		/// Reported as synchronized because every read below locks the destination's SyncRoot.
		/// </summary>
		bool ICollection.IsSynchronized => true;

		bool IList.IsReadOnly => true;
		bool IList.IsFixedSize => false;

		object IList.this[int index]
		{
			get
			{
				lock( SyncRoot )
				{
					return _destination[index];
				}
			}
			set => throw new InvalidOperationException();
		}

		private void RaisePropertyChanged( string propertyName )
		{
			_propertyChanged?.Invoke(
				this,
				new PropertyChangedEventArgs( propertyName )
			);
		}
	}
}
