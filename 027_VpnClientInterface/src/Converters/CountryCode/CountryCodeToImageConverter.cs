/*
 * Maps a country code to a flag image in the application resources, keyed by the code's first two
 * letters in lower case plus "Flag", with the special optimal code mapped to a speedometer image.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace Vpn.Client.Interface.Converters.CountryCode
{
    internal sealed class CountryCodeToImageConverter : MarkupExtension, IValueConverter
    {
        #region constants

        private const int IsoCountryCodeLength = 2;
        private const string OptimalCode = "OP";
        private const string OptimalResourceName = "SpeedometerImage";

        #endregion

        #region MarkupExtension interface implementation

        /// <summary>
        /// Returning itself lets the converter be written inline in XAML as a markup extension.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        #endregion

        #region IValueConverter interface implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Lowercasing with the invariant culture keeps resource keys the same whatever the
            // user's locale.
            var code = value != null ? value.ToString().ToLower(CultureInfo.InvariantCulture) : null;
            if (string.IsNullOrWhiteSpace(code))
            {
                return Binding.DoNothing;
            }

            // Case is ignored because the code is already lowercased while the constant is upper
            // case.
            if (string.Equals(code, OptimalCode, StringComparison.OrdinalIgnoreCase))
            {
                return Application.Current.Resources[OptimalResourceName] ?? Binding.DoNothing;
            }

            // Longer codes keep their first two letters, so "abc" looks up "abFlag"; a missing
            // resource leaves the target unchanged.
            if (code.Length > IsoCountryCodeLength)
            {
                code = code.Substring(0, IsoCountryCodeLength);
            }

            return Application.Current.Resources[code + "Flag"] ?? Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }

        #endregion
    }
}
