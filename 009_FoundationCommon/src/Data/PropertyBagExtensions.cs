using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Foundation.Annotations;
using Foundation.Common.Extensions;
using Newtonsoft.Json;

namespace Foundation.Common.Data
{
    /// <summary>
    /// Provides a way to introspect a given collection of properties.
    /// </summary>
    public static class PropertyBagExtensions
    {
        /// <summary>
        /// Merges the two dictionary instance and returns the resulting instance.
        /// </summary>
        /// <param name="destination">A source object.</param>
        /// <param name="source">Another source object.</param>
        public static IReadOnlyDictionary<string, object> Merge(this IReadOnlyDictionary<string, object> destination,
            IEnumerable<KeyValuePair<string, object>> source)
        {
            return Merge(destination, source, overwrite: true);
        }

        /// <summary>
        /// Merges the two dictionary instance and returns the resulting instance.
        /// </summary>
        /// <param name="destination">A source object.</param>
        /// <param name="source">Another source object.</param>
        /// <param name="overwrite">Denotes a value whether to replace the existing value in the <paramref name="destination" />.</param>
        public static IReadOnlyDictionary<string, object> Merge(this IReadOnlyDictionary<string, object> destination,
            IEnumerable<KeyValuePair<string, object>> source, bool overwrite)
        {
            Check.NotNull(destination, nameof(destination));

            // A null source returns the same destination instance, not a copy, so callers must not
            // rely on a new dictionary in that case.
            if (source is null)
                return destination;

            // Destination is copied so it is never modified; the result is a new read-only wrapper
            // over the copy.
            var mergedDictionary = destination.ToDictionary(x => x.Key, x => x.Value);

            foreach (var (key, value) in source)
            {
                // Presence is checked against the original destination, not the growing copy, so
                // with overwrite false a key repeated within source still takes its last value.
                if (!destination.ContainsKey(key) || overwrite)
                    mergedDictionary[key] = value;
            }

            return new ReadOnlyDictionary<string, object>(mergedDictionary);
        }

        /// <summary>
        /// Merges the two dictionary instance and returns the resulting instance.
        /// </summary>
        /// <param name="destination">A source object.</param>
        /// <param name="source">Another source object.</param>
        /// <param name="mergeFunc">
        /// A <see cref="Func{T, TResult}" /> delegate that accepts the key and both values and returns
        /// a resulting value.
        /// </param>
        public static IReadOnlyDictionary<string, object> Merge(this IReadOnlyDictionary<string, object> destination,
            IReadOnlyDictionary<string, object> source, Func<string, object, object, object> mergeFunc)
        {
            Check.NotNull(destination, nameof(destination));
            Check.NotNull(mergeFunc, nameof(mergeFunc));

            if (source is null)
                return destination;

            var mergedDictionary = destination.ToDictionary(x => x.Key, x => x.Value);

            foreach (var (key, value) in source)
            {
                var newValue = value;

                // mergeFunc is called only for keys present in both; a key only in source is added
                // unchanged. Example: destination {a:1}, source {a:2,b:3} gives {a:f("a",1,2),
                // b:3}.
                if (destination.TryGetValue(key, out var oldValue))
                    newValue = mergeFunc(key, oldValue, newValue);

                mergedDictionary[key] = newValue;
            }

            return new ReadOnlyDictionary<string, object>(mergedDictionary);
        }

        /// <summary>
        /// Inspects this collection of key-values pair.
        /// </summary>
        /// <param name="source">A collection of key-value pairs.</param>
        /// <param name="inspector">An object inspector.</param>
        public static void Inspect(this IEnumerable<KeyValuePair<string, object>> source, IObjectInspector inspector)
        {
            Check.NotNull(source, nameof(source));
            Check.NotNull(inspector, nameof(inspector));

            ObjectIntrospection.InspectPropertyBag(source, inspector);
        }

        /// <summary>
        /// Serializes a given collection of key-value pairs into its equivalent JSON representation.
        /// </summary>
        /// <param name="source">A collection of key-value pairs.</param>
        /// <returns>Returns a string that represents a given collection of key-value pairs.</returns>
        public static string ToJson(this IEnumerable<KeyValuePair<string, object>> source)
        {
            return ToJson(source, prettyPrint: false);
        }

        /// <summary>
        /// Serializes a given collection of key-value pairs into its equivalent JSON representation.
        /// </summary>
        /// <param name="source">A collection of key-value pairs.</param>
        /// <param name="prettyPrint">Determines whether or not to indent JSON properties.</param>
        /// <returns>Returns a string that represents a given collection of key-value pairs.</returns>
        public static string ToJson(this IEnumerable<KeyValuePair<string, object>> source, bool prettyPrint)
        {
            return ToJson(source, prettyPrint, skipNullValues: false);
        }

        /// <summary>
        /// Serializes a given collection of key-value pairs into its equivalent JSON representation.
        /// </summary>
        /// <param name="source">A collection of key-value pairs.</param>
        /// <param name="prettyPrint">Determines whether or not to indent JSON properties.</param>
        /// <param name="skipNullValues">Determines whether or not null values should be skipped.</param>
        /// <returns>Returns a string that represents a given collection of key-value pairs.</returns>
        public static string ToJson(this IEnumerable<KeyValuePair<string, object>> source, bool prettyPrint,
            bool skipNullValues)
        {
            Check.NotNull(source, nameof(source));

            var sb = new System.Text.StringBuilder();
            var formatting = prettyPrint ? Formatting.Indented : Formatting.None;

            // Invariant culture keeps number and date text independent of the current thread
            // culture.
            using (var jsonWriter = new JsonTextWriter(new System.IO.StringWriter(sb, System.Globalization.CultureInfo.InvariantCulture))
            {
                Formatting = formatting
            })
            {
                // The object braces are written here because InspectPropertyBag writes only the
                // properties.
                jsonWriter.WriteStartObject();
                ObjectIntrospection.InspectPropertyBag(source, new JsonBuilder(jsonWriter, skipNullValues));
                jsonWriter.WriteEndObject();
            }

            return sb.ToString();
        }
    }
}
