/*
 * Produces a display name from a two-value multi-binding of country code and user type. A shared
 * resolver names ordinary codes, while the optimal code gets one of two fixed labels depending on
 * whether the user is premium. Names longer than MaximumLength are cut and end in an ellipsis.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using Velbelor.Windows.Services.Subscription;
using Velbelor.Windows.Services.VirtualLocation;

namespace Vpn.Client.Interface.Converters.CountryCode
{
    internal sealed class CountryCodeToNameConverter : MarkupExtension, IMultiValueConverter
    {
        #region constants

        private const string OptimalCode = "OP";
        private const string OptimalName = "Optimal";
        private const string OptimalFreeName = "Auto | Limited speed";

        #endregion

        #region private members

        /// <summary>
        /// One static resolver serves every instance of the converter.
        /// </summary>
        private static readonly ICountryNameResolver Resolver = new CountryNameResolver();

        #endregion


        #region dependency/public members

        /// <summary>
        /// Zero or less, the default, turns truncation off.
        /// </summary>
        public int MaximumLength { get; set; }

        #endregion

        #region IValueConverter interface implementation

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything other than exactly a string followed by a UserType, or a blank code, leaves
            // the target unchanged.
            if (values.Length == 2)
            {
                object item1 = values[0];
                object item2 = values[1];

                if (item1 is String)
                {
                    var code = (string)item1;

                    if (item2 is UserType)
                    {
                        var userType = (UserType)item2;

                        if (!string.IsNullOrWhiteSpace(code))
                        {
                            if (!string.Equals(code, OptimalCode, StringComparison.OrdinalIgnoreCase))
                            {
                                return Truncate(Resolver.Resolve(code));
                            }

                            // Any user type other than Premium gets the limited-speed label.
                            return Truncate(userType == UserType.Premium ? OptimalName : OptimalFreeName);
                        }
                    }
                }
            }

            return Binding.DoNothing;
        }

        private string Truncate(string value)
        {
            if (MaximumLength <= 0 ||
                value.Length <= MaximumLength)
            {
                return value;
            }

            // With MaximumLength 10, a 15-character name keeps its first 7 characters and gains
            // "...", giving 10 characters.
            return value.Substring(0, MaximumLength - "...".Length) + "...";
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region MarkupExtension interface implementation

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        #endregion
    }
}
