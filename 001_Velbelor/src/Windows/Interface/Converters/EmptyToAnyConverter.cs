using System;
using System.Collections;
using System.Globalization;
using System.Windows.Data;

namespace Velbelor.Windows.Interface.Converters
{
	/// <summary>
	/// Converts empty values (Null, "", 0, empty collection)
	/// </summary>
	[ValueConversion(typeof(object), typeof(object))]
	public class EmptyToAnyConverter : IValueConverter
	{
		private object empty;
		/// <summary>
		/// Sets the value to return when input value is empty
		/// </summary>
		public object Empty
		{
			get => empty;
			set => empty = value;
		}

		private object filled;
		/// <summary>
		/// Sets the value to return when input value is nonempty
		/// </summary>
		public object Filled
		{
			get => filled;
			set => filled = value;
		}

		/// <summary>
		/// Performs the converting
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (IsEmpty(value))
				return Empty;

			return Filled;
		}
		
		/// <summary>
		/// Checks if value is considered empty.
		/// </summary>
		/// <param name="a">what to check</param>
		/// <returns>boolean indicating emptiness</returns>
		private static bool IsEmpty(object a)
		{
			// Case order matters: string implements IEnumerable and would otherwise take the
			// collection branch.
			switch (a)
			{
				// Only int is checked for zero; 0L or 0.0 fall to the default case and count as
				// filled.
				case int i:
					return i == 0;
				case string s:
					return string.IsNullOrEmpty(s);
				case IEnumerable e:
					// Emptiness is judged by whether the first element exists, so only one element
					// is read.
					return !e.GetEnumerator().MoveNext();
				default:
					return a == null;
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
	}
}
