using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using Vpn.Client.Interface.Extensions;

namespace Vpn.Client.Interface.Converters
{
	/// <summary>
	/// Converts an enum value to a localized string using the <see cref="Messages.Resources"/> class.
	/// </summary>
	internal sealed class EnumToLocalizedStringConverter : MarkupExtension, IValueConverter
	{
		/// <summary>
		/// Converts any enum value to a localized string using the <see cref="Messages.Resources"/> instance.
		/// </summary>
		/// <param name="value">The value produced by the binding source.</param>
		/// <param name="targetType">The type of the binding target property.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>The converted value.</returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Works for any enum type; the text comes from the GetLocalizedString extension.
			// Non-enum values, including null, keep the current target value.
			return value is Enum 
				? ((Enum) value).GetLocalizedString() 
				: Binding.DoNothing;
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
			// One-way only; write-back throws.
			throw new NotImplementedException();
		}

		/// <summary>
		/// Gets the converter instance for the markup extension.
		/// </summary>
		/// <param name="serviceProvider">Object that can provide services for the markup extension.</param>
		/// <returns>The <see cref="EnumToLocalizedStringConverter"/> instance.</returns>
		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			// Inline markup-extension use; each XAML use creates a new instance.
			return this;
		}
	}
}
