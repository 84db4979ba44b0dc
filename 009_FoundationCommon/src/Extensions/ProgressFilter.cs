/*
 * Holds a threshold predicate meant for the progress Filter extension.
 */
namespace Foundation.Common.Extensions
{
    public static class ProgressFilter
    {
        /// <summary>
        /// Passes when the value has risen by 0.1 or more; a decrease never passes.
        /// </summary>
        public static bool DecimalDouble(double currentValue, double previousValue) => (currentValue - previousValue) >= 0.1;
    }
}
