/*
 * Turns JSON into plain .NET values. Objects become Dictionary<string, object>, arrays become
 * List<object>, and scalars come back as the reader's own value. ReadValue dispatches on the
 * current token, and ReadObject and ReadArray call back into it for each member, so nesting of any
 * depth is handled by mutual recursion. Comment tokens are skipped throughout, and writing is not
 * supported.
 */
using Newtonsoft.Json;

using System;
using System.Collections.Generic;

using Microsoft.CSharp.RuntimeBinder;

namespace Foundation.Vpn.Hydra.Json
{
    class DictionaryJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType) {
            return typeof(System.Collections.Generic.IDictionary
            <string, object>).IsAssignableFrom(objectType);
        }
        /// <summary>
        /// objectType and existingValue are ignored, so the result's shape follows the current
        /// token; a top-level array yields a List&lt;object&gt; even though CanConvert only admits
        /// dictionary types.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            return ReadValue(reader);
        }
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
            throw new NotSupportedException();
        }
        private object ReadArray(JsonReader reader) {
            // The loop is entered with the reader on StartArray and ends on EndArray. Input that
            // ends before EndArray falls through to the exception below.
            System.Collections.Generic.List<object> list = new System.Collections.Generic.List<object>();            while (reader.Read()) {
                JsonToken token = reader.TokenType;                switch (token) {
                    case JsonToken.EndArray:                        return list;
                    case JsonToken.Comment:                        break;
                    default:                        object item = ReadValue(reader);                        list.Add(item);                        break;                }
            }
            throw new JsonSerializationException("Unexpected end while deserializing.");
        }
        private object ReadObject(JsonReader reader) {
            Dictionary<string, object> result = new Dictionary<
            string, object>();
            while (reader.Read()) {
                JsonToken token = reader.TokenType;                switch (token) {
                    case JsonToken.PropertyName:                        string propertyName = reader.Value.ToString();
                        // Advances from the property name onto its value before reading it. Names
                        // ending in "[]" gather values into a list under the unchanged key, so
                        // {"a[]":1,"a[]":2} gives "a[]" mapped to [1, 2].
                        if (!reader.Read()) {                            throw new JsonSerializationException(
                            "Unexpected end while deserializing.");                        }                        object value = ReadValue(reader);                        if (propertyName.EndsWith("[]", System.StringComparison.OrdinalIgnoreCase)) {
                            if (result.ContainsKey(propertyName)) {
                                ((dynamic)result[propertyName]).Add(value);
                            }                            else {
                                result[propertyName] = new System.Collections.Generic.List<object>
                                {
                                    value
                                };
                            }                        }                        else {
                            // A repeated plain name overwrites the earlier value, so the last one
                            // wins.
                            result[propertyName] = value;
                        }                        break;                    case JsonToken.EndObject:
                        return result;
                    case JsonToken.Comment:
                        break;                }
            }
            throw new JsonSerializationException("Unexpected end while deserializing.");
        }
        private object ReadValue(JsonReader reader) {
            // Leading comments are stepped over so the switch sees a real token. Hitting the end
            // of input here throws instead of returning nothing.
            while (reader.TokenType == JsonToken.Comment)
            {
                if (!reader.Read()) {
                    throw new JsonSerializationException(
                    "Unexpected end while deserializing.");
                }
            }            switch (reader.TokenType) {
                case JsonToken.StartObject:
                    return ReadObject(
                    reader);
                case JsonToken.StartArray:
                    return ReadArray(
                    reader);
                case JsonToken.Integer:
                case JsonToken.Float:
                case JsonToken.String:
                case JsonToken.Boolean:
                case JsonToken.Date:
                case JsonToken.Bytes:
                case JsonToken.Null:
                case JsonToken.Undefined:
                    // Null and Undefined come back as a null reader value.
                    return reader.Value;
                // Any other token in value position, such as a stray EndObject, throws with the
                // token's name in the message.
                default:
                    throw new JsonSerializationException(System.String.Format(System.Globalization.CultureInfo.InvariantCulture, "Unexpected token when converting IDictionary<string, object>: {0}", new object[]
                    {
                        reader.TokenType
                    }));
            }
        }
    }
}
