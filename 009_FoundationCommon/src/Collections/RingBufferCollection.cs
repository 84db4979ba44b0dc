/*
 * Fixed-size buffer that keeps the most recently pushed items and overwrites the oldest once full.
 * _nextWriteIndex marks where the next item goes and _beginIndex marks the oldest item.
 * Enumeration yields from _beginIndex to the end of the stored run, then wraps from slot 0 up to
 * _nextWriteIndex, giving items oldest to newest.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Foundation.Common.Collections
{
	[SuppressMessage("Design", "CA1043:Use Integral Or String Argument For Indexers")]
	public sealed class RingBufferCollection<T> : IReadOnlyCollection<T>
	{
		public RingBufferCollection(int capacity)
		{
			_items = new T[capacity];
		}

		public int Count { get; private set; }
		public int Capacity => _items.Length;
		public bool IsEmpty => Count == 0;
		public bool IsFull => Count == Capacity;

		public void Push(T item)
		{
			if (IsFull)
			{
				_items[_nextWriteIndex] = item;
				AdvanceWriteIndex(ref _nextWriteIndex);
				// When full, the slot just overwritten held the oldest item, so the oldest is now
				// the next slot. With capacity 3, after pushing 1 to 4 the array is [4,2,3], both
				// indices are 1, and enumeration gives 2, 3, 4.
				_beginIndex = _nextWriteIndex;
			}
			else
			{
				_items[_nextWriteIndex] = item;
				AdvanceWriteIndex(ref _nextWriteIndex);
				Count += 1;
			}
		}

		public void Clear()
		{
			Array.Clear(_items, 0, _items.Length);
			_beginIndex = _nextWriteIndex = 0;
			Count = 0;
		}

		public IEnumerator<T> GetEnumerator()
		{
			foreach (var sequence in Sequences())
			{
				foreach (var item in sequence)
				{
					yield return item;
				}
			}
		}

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

		private IEnumerable<ArraySegment<T>> Sequences()
		{
			yield return TailSequence();
			yield return HeadSequence();
		}

		private ArraySegment<T> TailSequence()
		{
			if (IsEmpty)
			{
				return new ArraySegment<T>(Array.Empty<T>());
			}
			else if (_beginIndex < _nextWriteIndex)
			{
				return new ArraySegment<T>(_items, _beginIndex, _nextWriteIndex - _beginIndex);
			}
			else
			{
				// Covers wrap-around and also the full case, where both indices are equal.
				return new ArraySegment<T>(_items, _beginIndex, _items.Length - _beginIndex);
			}
		}

		private ArraySegment<T> HeadSequence()
		{
			if (IsEmpty)
			{
				return new ArraySegment<T>(Array.Empty<T>());
			}
			else if (_beginIndex < _nextWriteIndex)
			{
				return new ArraySegment<T>(_items, _nextWriteIndex, 0);
			}
			else
			{
				return new ArraySegment<T>(_items, 0, _nextWriteIndex);
			}
		}

		private void AdvanceWriteIndex(ref int index)
		{
			if (++index == Capacity)
			{
				index = 0;
			}
		}

		private readonly T[] _items;
		private int _beginIndex;
		private int _nextWriteIndex;
	}
}
