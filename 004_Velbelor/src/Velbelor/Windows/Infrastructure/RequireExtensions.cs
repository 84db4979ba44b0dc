namespace Velbelor.Windows.Infrastructure
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Argument checks written as extensions, so a constructor can check and store in one line.
    /// </summary>
    public static class RequireExtensions
    {
        public static T RequireNotNull<T>(this T value, string parameterName)
        {
            if (value == null) throw new ArgumentNullException(parameterName);
            return value;
        }

        /// <summary>Null and a sequence without items are both rejected.</summary>
        public static IEnumerable<T> RequireNotNullOrEmpty<T>(this IEnumerable<T> value, string parameterName)
        {
            if (!value.RequireNotNull(parameterName).Any()) throw new ArgumentException("Value cannot be empty.", parameterName);
            return value;
        }

        public static string RequireNotNullOrWhiteSpace(this string value, string parameterName)
        {
            if (string.IsNullOrWhiteSpace(value.RequireNotNull(parameterName))) throw new ArgumentException("Value cannot be empty or white space.", parameterName);
            return value;
        }
    }
}
