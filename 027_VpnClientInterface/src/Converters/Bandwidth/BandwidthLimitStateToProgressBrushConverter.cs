using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;
using Velbelor.Windows.Services.Bandwidth;

namespace Vpn.Client.Interface.Converters.Bandwidth
{
	/// <summary>
	/// Converts a BandwidthLimitState enum value to a brush.
	/// </summary>
	[ValueConversion(typeof(BandwidthLimitState), typeof(Brush))]
	internal sealed class BandwidthLimitStateToProgressBrushConverter : MarkupExtension, IValueConverter
	{
		/// <summary>
		/// The brush returned when <see cref="BandwidthLimitState.Open"/> is the value to be converted.
		/// </summary>
		public Brush LimitedBrush { get; set; }

		/// <summary>
		/// The brush returned when <see cref="BandwidthLimitState.Reached50"/> is the value to be converted.
		/// </summary>
		public Brush Reached50Brush { get; set; }

		/// <summary>
		/// The brush returned when <see cref="BandwidthLimitState.Reached80"/> is the value to be converted.
		/// </summary>
		public Brush Reached80Brush { get; set; }

		/// <summary>
		/// The brush returned when <see cref="BandwidthLimitState.Reached100"/> is the value to be converted.
		/// </summary>
		public Brush Reached100Brush { get; set; }

		/// <summary>
		/// Converts a BandwidthLimitState enum value to a brush. 
		/// </summary>
		/// <param name="value">The value produced by the binding source.</param>
		/// <param name="targetType">The type of the binding target property.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>The converted value.</returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Any value that is not a BandwidthLimitState, including null, falls through to
			// Binding.DoNothing so the target keeps its current brush.
			if (value is BandwidthLimitState)
			{
				switch ((BandwidthLimitState) value)
				{
					case BandwidthLimitState.Limited:
					{
						// The Limited state maps to LimitedBrush.
						return LimitedBrush;
					}

					case BandwidthLimitState.Reached50Limit:
					{
						return Reached50Brush;
					}
					case BandwidthLimitState.Reached80Limit:
					{
						return Reached80Brush;
					}
					case BandwidthLimitState.Reached100Limit:
					{
						return Reached100Brush;
					}
				}
			}
			// Also reached by a state value outside the cases above, so a new enum member silently
			// leaves the brush unchanged until a case is added here.
			return Binding.DoNothing;
		}

		/// <summary>
		/// Method not implemented.
		/// </summary>
		/// <param name="value">The value produced by the binding source.</param>
		/// <param name="targetType">The type of the binding target property.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>The converted value.</returns>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// One-way converter; binding it TwoWay will throw on write-back.
			throw new NotImplementedException();
		}

		/// <summary>
		/// Gets the converter instance for the markup extension.
		/// </summary>
		/// <param name="serviceProvider">Object that can provide services for the markup extension.</param>
		/// <returns>The <see cref="BandwidthLimitStateToProgressBrushConverter"/> instance.</returns>
		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			// Returning this lets XAML use the converter inline as a markup extension; every use
			// creates its own instance with its own brushes.
			return this;
		}
	}
}
