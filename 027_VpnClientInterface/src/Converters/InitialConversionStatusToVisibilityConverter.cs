using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using Velbelor.Windows.Sdk;

#pragma warning disable 1591

namespace Vpn.Client.Interface.Converters
{
    /// <summary>
    /// Converts the initial conversion status value to a <see cref="Visibility"/> value.
    /// </summary>
    [ValueConversion(typeof(InitialConversionStatus), typeof(Visibility))]
    internal sealed class InitialConversionStatusToVisibilityConverter : MarkupExtension, IValueConverter
    {
        /// <summary>
        /// Converts the initial conversion status enum value to a <see cref="Visibility"/> value.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>The converted value.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Visible only for DoNotConvert; every other status is Hidden, which keeps its layout
            // space rather than collapsing. Non-status values leave the target unchanged.
            return value is InitialConversionStatus 
                ? (InitialConversionStatus) value == InitialConversionStatus.DoNotConvert
                    ? Visibility.Visible
                    : Visibility.Hidden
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
        /// <returns>The <see cref="InitialConversionStatusToVisibilityConverter"/> instance.</returns>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Allows inline use in XAML without a resource entry.
            return this;
        }

    }
}
