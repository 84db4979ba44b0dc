/*
 * Chooses between two configurable objects depending on whether the bound value counts as empty:
 * Int32 zero, an empty string, a sequence with no items, or null.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Windows.Data;

namespace Vpn.Client.Interface.Converters
{
    [ValueConversion(typeof(Object), typeof(Object))]
    public class EmptyToAnyConverter : IValueConverter
    {
        public Object Empty
        {
            get; set;
        }

        public Object Filled
        {
            get; set;
        }

        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            return IsEmpty(value) ? Empty : Filled;
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Only Int32 is tested for zero, so a boxed long 0 or double 0.0 counts as filled.
        /// </summary>
        private static bool IsEmpty(object value)
        {
            if (value is Int32)
            {
                var number = (Int32)value;
                return number == 0;
            }

            if (value is String)
            {
                var text = value as String;
                return String.IsNullOrEmpty(text);
            }

            var enumerable = value as IEnumerable;
            if (enumerable != null)
            {
                // Only the first MoveNext is tried, so a lazy sequence is started but not walked
                // through.
                return !enumerable.GetEnumerator().MoveNext();
            }

            return value == null;
        }
    }
}
