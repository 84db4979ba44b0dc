using System;
using System.Globalization;
using Foundation.Annotations;

namespace Foundation.Common.Extensions
{
    /// <summary>
    /// The Uri Extensions
    /// </summary>
    public static class UriExtensions
    {
        /// <summary>
        /// Represents a blank uri instance, so we do not have to create a new one everywhere.
        /// </summary>
        public static readonly Uri BlankUri = new Uri("about:blank");

        /// <summary>
        /// Adds a query argument into the builder's query and returns the builder instance.
        /// </summary>
        /// <param name="builder">The Uri builder.</param>
        /// <param name="name">The query argument name.</param>
        /// <param name="value">The query argument value.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentException">Query name should not be empty., name</exception>
        public static UriBuilder AddQueryArgument(this UriBuilder builder, string name, string value)
        {
            Check.NotNull(builder, nameof(builder));

            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentException("Query name should not be empty.", nameof(name));
            }

            Check.NotNull(value, nameof(value));

            var query = builder.Query;
            // UriBuilder.Query includes the leading '?' when not empty, hence Substring(1) below;
            // the setter adds it back.
            if (query.IsNullOrEmpty())
            {
                // Name and value are percent-escaped, so "a b" becomes "a%20b"; an existing query
                // is kept as is.
                builder.Query = Uri.EscapeDataString(name) + "=" + Uri.EscapeDataString(value);
            }
            else
            {
                builder.Query = query.Substring(1) + "&" + Uri.EscapeDataString(name) + "=" + Uri.EscapeDataString(value);
            }

            return builder;
        }

        /// <summary>
        /// Adds a query argument into the builder's query and returns the builder instance.
        /// </summary>
        /// <param name="builder">The Uri builder.</param>
        /// <param name="name">The query argument name.</param>
        /// <param name="value">The query argument value.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentException">Query name should not be empty., name</exception>
        public static UriBuilder AddQueryArgument(this UriBuilder builder, string name, object value)
        {
            Check.NotNull(builder, nameof(builder));

            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentException("Query name should not be empty.", nameof(name));
            }

            // Invariant culture keeps numbers and dates independent of the current culture, e.g.
            // 1.5 stays "1.5" rather than "1,5".
            return AddQueryArgument(builder, name, value == null ? string.Empty : Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty);
        }

        /// <summary>
        /// Scrambles passwords in the specified uri.
        /// </summary>
        /// <param name="uri">The source uri.</param>
        /// <returns></returns>
        public static Uri ScramblePassword(this Uri uri)
        {
            Check.NotNull(uri, nameof(uri));

            // Without user info there is no password to hide, so the original instance is returned
            // unchanged.
            if (string.IsNullOrWhiteSpace(uri.UserInfo))
            {
                return uri;
            }

            var builder = new UriBuilder(uri);
            // A user name alone keeps the original uri.
            if (string.IsNullOrWhiteSpace(builder.Password))
            {
                return uri;
            }

            // The masked value always has eight characters, so the real password's length is not
            // revealed.
            builder.Password = "********";

            return builder.Uri;
        }
    }
}
