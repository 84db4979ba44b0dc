/*
 * Divides a numeric byte count by a unit size and passes the result to Clamp with 0 and a cap. The
 * unit comes from an int converter parameter and otherwise defaults to one megabyte. The cap comes
 * from UpperCap and otherwise defaults to int.MaxValue.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using Vpn.Client.Interface.Extensions;
using Velbelor.Windows.Services.Bandwidth;

namespace Vpn.Client.Interface.Converters.Bandwidth
{
	/// <summary>
	/// Converts a bytes value to its best unit.
	/// </summary>
	internal sealed class BytesUnitConverter : MarkupExtension, IValueConverter
	{
		public int UpperCap { get; set; }

		private const int DefaultUnit = 1048576; // megabyte
		
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// A zero parameter would divide by zero, so it is treated as if no parameter were
			// given.
			var desiredUnit = parameter is int i && i != default(int) 
				? i 
				: DefaultUnit; 
			
			var upperCap = UpperCap > 0 
				? UpperCap 
				: int.MaxValue; 

			switch (value)
			{
				case int source :
					// Integer division truncates: 3,000,000 bytes at the default unit gives 2.
					return (source / desiredUnit).Clamp(0, upperCap);
				
				case long source :
					return (source / desiredUnit).Clamp(0, upperCap);
					
				case float source :
					// Float and double keep the fraction: 3,000,000 / 1,048,576 ≈ 2.86.
					return (source / desiredUnit).Clamp(0, upperCap);
					
				case double source :
					return (source / desiredUnit).Clamp(0, upperCap);
			}
			// Null and other types leave the binding target unchanged.
			return Binding.DoNothing;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}

		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			return this;
		}
	}
}
