using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using Velbelor.Windows.Services.Bandwidth;

namespace Vpn.Client.Interface.Converters
{
	/// <summary>
	/// Converts a BandwidthLimitState enum value to a Visibility.
	/// </summary>
	[ValueConversion(typeof(BandwidthLimitState), typeof(Visibility))]
	internal sealed class BandwidthLimitStateToVisibilityConverter : MarkupExtension, IValueConverter
	{
		/// <summary>
		/// The visibility setting to use for <see cref="BandwidthLimitState.Open"/> values.
		/// </summary>
		public BandwidthLimitStateVisibility OpenVisibility { get; set; }

		/// <summary>
		/// The visibility setting to use for <see cref="BandwidthLimitState.Reached50"/> values.
		/// </summary>
		public BandwidthLimitStateVisibility Reached50Visibility { get; set; }

		/// <summary>
		/// The visibility setting to use for <see cref="BandwidthLimitState.Reached80"/> values.
		/// </summary>
		public BandwidthLimitStateVisibility Reached80Visibility { get; set; }

		/// <summary>
		/// The visibility setting to use for <see cref="BandwidthLimitState.Reached100"/> values.
		/// </summary>
		public BandwidthLimitStateVisibility Reached100Visibility { get; set; }

		/// <summary>
		/// Converts a BandwidthLimitState enum value to a Visibility enum value. 
		/// </summary>
		/// <param name="value">The value produced by the binding source.</param>
		/// <param name="targetType">The type of the binding target property.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>The converted value.</returns>
		/// <exception cref="System.NotImplementedException">Thrown for an invalid <see cref="BandwidthLimitState"/> value.</exception>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Non-state values, including null, leave the target visibility unchanged.
			if (value is BandwidthLimitState)
			{
				BandwidthLimitStateVisibility estimatedVisibility;

				switch ((BandwidthLimitState) value)
				{
					case BandwidthLimitState.Open:
						estimatedVisibility = OpenVisibility;
						break;

					case BandwidthLimitState.Reached50:
						estimatedVisibility = Reached50Visibility;
						break;

					case BandwidthLimitState.Reached80:
						estimatedVisibility = Reached80Visibility;
						break;

					case BandwidthLimitState.Reached100:
						estimatedVisibility = Reached100Visibility;
						break;

					// Reached150 has no setting of its own and uses the 100% visibility.
					case BandwidthLimitState.Reached150:
						estimatedVisibility = Reached100Visibility;
						break;

					// A state outside the known cases throws rather than guessing a visibility.
					default:
						// shouldn't happen as it would represent a programming error
						throw new NotImplementedException();
				}

				// An unset property holds the enum's default member. A value outside Visible,
				// Hidden and Collapsed falls through to Binding.DoNothing.
				switch (estimatedVisibility)
				{
					case BandwidthLimitStateVisibility.Visible:
						return Visibility.Visible;

					case BandwidthLimitStateVisibility.Hidden:
						return Visibility.Hidden;

					case BandwidthLimitStateVisibility.Collapsed:
						return Visibility.Collapsed;
				}
			}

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
			// One-way converter; TwoWay bindings throw.
			throw new NotImplementedException();
		}

		/// <summary>
		/// Gets the converter instance for the markup extension.
		/// </summary>
		/// <param name="serviceProvider">Object that can provide services for the markup extension.</param>
		/// <returns>The <see cref="BandwidthLimitStateToVisibilityConverter"/> instance.</returns>
		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			// Returns itself so the four visibility settings can be set inline in XAML.
			return this;
		}
	}
}
