/*
 * Reports whether a boxed int, long, float or double is non-zero. Any other type yields
 * Binding.DoNothing.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Windows.Data;

#pragma warning disable 1591

namespace Vpn.Client.Interface.Converters
{
	/// <summary>
	/// Converts a numeric value to a boolean.
	/// </summary>
	[ValueConversion(typeof(ICollection), typeof(bool))]
	public class NumericToBooleanConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			switch (value)
			{
				case int _:
					return (int) value != 0;
				case long _:
					return (long) value != 0;
				case float _:
					// A magnitude at or below float.Epsilon gives false, and so does NaN, because
					// its comparison is false.
					return System.Math.Abs((float) value) > float.Epsilon;
				case double _:
					return System.Math.Abs((double) value) > double.Epsilon;
			}
			return Binding.DoNothing;
		}

		/// <summary>
		/// Only one-way bindings are supported.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
	}
}
