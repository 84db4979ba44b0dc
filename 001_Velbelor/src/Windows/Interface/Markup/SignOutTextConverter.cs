/*
 * Converter usable directly as a XAML markup extension, since ProvideValue returns the instance
 * itself, that inserts a non-blank string into the sign-out menu template.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

// ReSharper disable once CheckNamespace
namespace Velbelor.Windows.Interface.Markup
{
    internal sealed class SignOutTextConverter : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null, empty or whitespace input yields Binding.DoNothing, so the target keeps its
            // current text; a non-string value makes the cast throw.
            if (!string.IsNullOrWhiteSpace((string) value))
                return string.Format(CultureInfo.InvariantCulture,
                    Interface.Common.VelbelorResources.Menu_SignOutTemplate, value);

            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            Binding.DoNothing;

        public override object ProvideValue(IServiceProvider serviceProvider) => this;
    }
}
