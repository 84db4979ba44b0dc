using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

// ReSharper disable once CheckNamespace
namespace Velbelor.Windows.Interface.Markup
{
    /// <summary>
    /// Result is true if all binding results are true
    /// </summary>
    internal sealed class AllTrueConverter : IMultiValueConverter
    {
        /// <summary>
        /// Any entry that is not a bool, such as an unset binding value, counts as false; an empty
        /// array gives true.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) =>
	        values.All(x => (x is bool && (bool) x));

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
