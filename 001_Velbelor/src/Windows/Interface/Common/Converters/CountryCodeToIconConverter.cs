/*
 * Maps a country code from a binding to the resource path of a flag image, and returns null when
 * the code is blank. As a markup extension it returns itself, so XAML can use it inline.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace Velbelor.Windows.Interface.Common.Converters
{
    public class CountryCodeToIconConverter : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The cast accepts null but throws for any value that is not a string.
            string countryCode = (string)value;

            if(String.IsNullOrWhiteSpace(countryCode))
            {
                return null;
            }

            // For example, "DE" becomes Files\Icons\CountryFlags\DE.png before it is resolved.
            return AssetsHelpers.GetResourcePath($@"Files\Icons\CountryFlags\{countryCode}.png");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only: converting back always yields null.
            return null;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
