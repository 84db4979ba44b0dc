/*
 * Turns a diameter, a value and its range into the point where a progress arc ends, measured
 * clockwise from the top centre of a square of that diameter.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using Foundation.Annotations;

namespace Vpn.Client.Interface.Converters.CircularProgressBar
{
    /// <summary>
    /// Computes the end point of a circular arc.
    /// </summary>
    public sealed class ArcEndPointConverter : IMultiValueConverter
    {
        #region IMultiValueConverter interface implementation

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            Check.NotNull(values, "values");

            // Expects diameter, value, minimum and maximum in that order; anything that is not a
            // finite double becomes NaN and the update is skipped.
            var diameter  = values[0].ExtractDouble();
            var value     = values[1].ExtractDouble();
            var minimum   = values[2].ExtractDouble();
            var maximum   = values[3].ExtractDouble();

            if (new [] { diameter, value, minimum, maximum }.AnyNan())
            {
                return Binding.DoNothing;
            }
            
            // An optional positive fifth value replaces the value as a fraction of the range:
            // minimum 0, maximum 100 and 0.3 give value 30.
            if (values.Length == 5)
            {
                var realSpeed = values[4].ExtractDouble();

                if (!Double.IsNaN(realSpeed) && realSpeed > 0)
                {
                    value = (maximum - minimum) * realSpeed;
                }
            }

            // A range with no width is drawn as a full circle; progress is not clamped, so values
            // past the maximum wrap around.
            var progress = maximum <= minimum ? 1.0 : ((value - minimum)/(maximum - minimum));

            const double twoPi = 2 * Math.PI;
            var angleInRadians = progress * twoPi;            
            var center = new Point(diameter/2, diameter/2);
            var radius = (diameter/2);
            var x = Math.Cos(angleInRadians)*radius;
            var y = Math.Sin(angleInRadians)*radius;

            // At full progress the end point would equal the point for progress 0, so it is moved
            // 0.01 to the left so that the two points differ.
            if (Math.Abs(progress - 1.0) < 0.0001)
            {
                y -= .01;
            }

            // Sine feeds X and cosine feeds Y, so diameter 100 and progress 0.25 give (100, 50).
            return new Point(center.X + y, center.Y - x);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
