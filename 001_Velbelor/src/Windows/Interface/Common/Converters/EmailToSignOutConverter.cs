/*
 * Formats an email address from a binding into a localized sign-out label, and returns null for a
 * blank address. It serves itself as a markup extension and supports only one-way conversion.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace Velbelor.Windows.Interface.Common.Converters
{
    public class EmailToSignOutConverter : MarkupExtension, IValueConverter
    {
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string email = (string)value;

            if(String.IsNullOrWhiteSpace(email))
            {
                return null;
            }

            // The template is a composite format string, so the email fills its first placeholder.
            return String.Format(VelbelorResources.Settings_SignOutTemplate, email);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
