/*
 * Multi-binding converter that yields true only when every bound value is a boxed true; converting
 * back throws.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace Vpn.Client.Interface.Converters
{
    internal sealed class BooleanConjunctionConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A non-bool entry, such as an unset binding value, counts as false, while an empty
            // array yields true.
            return values.All(x => x is bool && (bool)x);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
