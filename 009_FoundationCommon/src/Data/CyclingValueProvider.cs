using System;
using System.Collections.Generic;
using Foundation.Annotations;

namespace Foundation.Common.Data
{
	/// <summary>
	/// Provides one value of a list at a time; Cycle moves on to the next one (after the last, the
	/// first again) and tells of the change.
	/// </summary>
	public sealed class CyclingValueProvider<T> : IValueProvider<T>, IValueChangedProvider<T>, IDisposable
	{
		private readonly IReadOnlyList<T> _values;
		private int _index;

		public CyclingValueProvider([NotNull] IReadOnlyList<T> values)
		{
			_values = Check.NotNull(values, nameof(values));
		}

		public event EventHandler<ValueEventArgs<T>> ValueChanged;

		public T Value => _values[_index];

		public T Cycle()
		{
			T value;
			lock (_values)
			{
				_index = (_index + 1) % _values.Count;
				value = _values[_index];
			}

			ValueChanged?.Invoke(this, new ValueEventArgs<T>(value));
			return value;
		}

		public void Dispose() => ValueChanged = null;
	}
}
