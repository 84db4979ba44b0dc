using System;
using System.Globalization;

using Foundation.Annotations;

namespace Foundation.Extensions
{
    /// <summary>
    /// URL-related extension methods
    /// </summary>
    public static class UriExtensions
    {
        /// <summary>
        /// Return the URL of an object, with any name-value pairs added as an argument to the URL
        /// </summary>
        /// <param name="builder">UriBuilder to extend with query parameter</param>
        /// <param name="name">Name of argument to add</param>
        /// <param name="value">Value of argument</param>
        /// <returns>URL with argument added</returns>
        /// <exception cref="ArgumentException">Name is empty, whitespace or null</exception>
        public static UriBuilder AddQueryArgument([NotNull] this UriBuilder builder, string name, string value)
        {
            Check.NotNull(builder, nameof(builder));

            if (string.IsNullOrWhiteSpace(name))
                throw new ArgumentException("Name cannot be empty, whitespace or null", nameof(name));

            // UriBuilder.Query returns the stored query with its leading '?', so the existing text
            // loses that first character before the new pair is appended; the setter adds a '?'
            // again.
            var originalQuery = builder.Query;
            // With no prior query the pair stands alone, e.g. "a b"/"1&2" gives "a%20b=1%262";
            // otherwise it follows an '&' after the existing pairs.
            if (string.IsNullOrEmpty(originalQuery))
                builder.Query = Uri.EscapeDataString(name) + "=" + Uri.EscapeDataString(value);
            else
                builder.Query = originalQuery.Substring(1) + "&" + Uri.EscapeDataString(name) + "=" + Uri.EscapeDataString(value);

            return builder;
        }

        /// <summary>
        /// Return the URL of an object, with any name-value pairs added as an argument to the URL
        /// </summary>
        /// <param name="builder">UriBuilder to extend with query parameter</param>
        /// <param name="name">Name of argument to add</param>
        /// <param name="value">Value of argument</param>
        /// <returns>URL with argument added</returns>
        /// <exception cref="ArgumentException">Name is empty, whitespace or null</exception>
        public static UriBuilder AddQueryArgument([NotNull] this UriBuilder builder, string name, object value)
        {
            Check.NotNull(builder, nameof(builder));

            if (string.IsNullOrWhiteSpace(name))
                throw new ArgumentException("Name cannot be empty, whitespace or null", nameof(name));

            // A null value becomes an empty string, giving "name=". Other values are formatted
            // with the invariant culture, so 1.5 is always "1.5" and never "1,5".
            return builder.AddQueryArgument(name, value == null ? string.Empty : Convert.ToString(value, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Remove the password from the URL
        /// </summary>
        public static Uri ScramblePassword([NotNull] this Uri uri)
        {
            Check.NotNull(uri, nameof(uri));

            // Without user info there is nothing to mask, so the same instance is returned
            // unchanged.
            if (string.IsNullOrWhiteSpace(uri.UserInfo))
                return uri;

            var builder = new UriBuilder(uri);

            // A user name with no password is also returned unchanged, leaving the original Uri
            // untouched.
            if (string.IsNullOrWhiteSpace(builder.Password))
                return uri;

            // Only the password is replaced; the user name, host, path and query are kept, so the
            // masked address can still be logged.
            builder.Password = "**********";
            return builder.Uri;
        }
    }
}
