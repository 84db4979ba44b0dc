/*
 * Returns true when a progress value fills more than half of its range, reading value, minimum,
 * maximum and an optional fraction the way the arc end-point converter does.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using Foundation.Annotations;

namespace Vpn.Client.Interface.Converters.CircularProgressBar
{
    /// <summary>
    /// Indicates whether a progress value should result in a short or long arc.
    /// </summary>
    public sealed class LargeArcConverter : IMultiValueConverter
    {
        #region IMultiValueConverter interface implementation

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            Check.NotNull(values, "values");

            // Order is value, minimum, maximum; non-double or infinite inputs become NaN and leave
            // the target unchanged.
            var progressValue   = values[0].ExtractDouble();
            var minimum         = values[1].ExtractDouble();
            var maximum         = values[2].ExtractDouble();

            if (new [] { progressValue, minimum, maximum }.AnyNan())
            {
                return Binding.DoNothing;
            }

            // A positive fourth value overrides the value as a fraction of the range, matching the
            // fifth value of the end-point converter.
            if (values.Length == 4)
            {
                var realSpeed = values[3].ExtractDouble();

                if (!Double.IsNaN(realSpeed) && realSpeed > 0)
                {
                    progressValue = (maximum - minimum) * realSpeed;
                }
            }

            // Exactly half gives false and 0.6 gives true; an empty or inverted range counts as
            // full and so gives true.
            var progress = maximum <= minimum ? 1.0 : ((progressValue - minimum)/(maximum - minimum));
            return progress > .5;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
