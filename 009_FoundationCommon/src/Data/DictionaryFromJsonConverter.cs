/*
 * Json.NET converter that reads JSON objects and untyped values as string-keyed dictionaries.
 * Objects go through the base creation path, which calls Create to choose the instance. An array
 * is checked for being made only of objects with Key and Value properties. If it is, it becomes a
 * dictionary or a list of pairs; if not, it is deserialized normally. Any other token is handed
 * back to the serializer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Foundation.Annotations;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using System.Diagnostics.CodeAnalysis;

namespace Foundation.Common.Data
{
    public class DictionaryFromJsonConverter : CustomCreationConverter<IDictionary<string, object>>
    {
        /// <summary>
        /// Create an instance of objectType, falling back to a dictionary for interfaces and object
        /// </summary>
        /// <param name="objectType">
        /// type of object expected
        /// </param>
        /// <returns>
        /// instance of objectType
        /// </returns>
        public override IDictionary<string, object> Create(Type objectType)
        {
            Check.NotNull(objectType,
                          nameof(objectType));

            // Interfaces can't be instantiated and object gives no shape, so both get a plain
            // Dictionary. Any other type needs a parameterless constructor and must implement
            // IDictionary<string, object>, or the cast fails.
            if (objectType.IsInterface ||
                objectType == typeof(object))
            {
                IDictionary<string, object> valueTuples = new Dictionary<string, object>();
                return valueTuples;
            }

            return (IDictionary<string, object>)Activator.CreateInstance(objectType);
        }

        #region Overrides
        public override bool CanConvert(Type objectType)
        {
            // Claiming object sends every untyped member through ReadJson, which passes
            // non-object, non-array tokens back to the serializer.
            return objectType == typeof(object) ||
                base.CanConvert(objectType);
        }

        public override object ReadJson(JsonReader reader,
                                        Type objectType,
                                        object existingValue,
                                        JsonSerializer serializer)
        {
            switch (reader.TokenType)
            {
                case JsonToken.StartObject:
                    return base.ReadJson(reader,
                                         objectType,
                                         existingValue,
                                         serializer);
                case JsonToken.StartArray:
                    // The array is loaded once here. When it is not made of pairs, the fallback
                    // deserializes it again from the loaded token.
                    var arrayToken = JToken.Load(reader);
                    return TryParseKeyValuePairs(arrayToken.CreateReader(), serializer, out var collection) ? collection : serializer.Deserialize(arrayToken.CreateReader());
                default:
                    // Scalars, nulls and any other tokens are deserialized as usual.
                    return serializer.Deserialize(reader);
            }
        }

        private static bool TryParseKeyValuePairs(JsonReader reader, JsonSerializer serializer, [NotNullWhen(true)] out ICollection<KeyValuePair<string, object>> collection)
        {
            collection = null;

            // The array is loaded again here so each element can be tested.
            var token = JToken.Load(reader);
            // An empty array passes this test and yields an empty dictionary.
            if (!(token.All(IsKeyValuePair)))
            {
                return false;
            }

            var jsonObjects = token.OfType<JObject>()
                                   .Select(jsonObject => serializer.Deserialize<KeyValuePair<string, object>>(jsonObject.CreateReader()))
                                   .ToList();
            collection = jsonObjects;
            // Keys are compared ignoring case. An array with keys "a" and "A" therefore stays a
            // list of pairs, while [{"Key":"a","Value":1},{"Key":"b","Value":2}] becomes a
            // dictionary mapping a to 1 and b to 2.
            var keys = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            // All stops at the first key already seen, so the dictionary replaces the list only
            // when every key is distinct.
            if (jsonObjects.All(pair => keys.Add(pair.Key)))
            {
                collection = jsonObjects.ToDictionary(pair => pair.Key,
                                                      pair => pair.Value);
            }

            return true;
        }

        internal static bool IsKeyValuePair(JToken token)
        {
            // The element must be a JSON object carrying both a Key and a Value property; extra
            // properties don't prevent a match.
            if (token.Type == JTokenType.Object &&
                token is JObject jsonObject &&
                jsonObject.ContainsKey(nameof(KeyValuePair<string, object>.Key)))
            {
                return jsonObject.ContainsKey(nameof(KeyValuePair<string, object>.Value));

            }

            return false;
        }
        #endregion
    }
}
