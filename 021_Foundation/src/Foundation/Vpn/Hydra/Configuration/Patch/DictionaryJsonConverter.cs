/*
 * Reads JSON into plain nested CLR values so that code using `dynamic` can walk and change them:
 * objects become `Dictionary<string, dynamic>`, arrays become `List<object>`, and scalars stay as
 * the reader's values. `ReadValue` dispatches on the current token, and `ReadObject` and
 * `ReadArray` call it back for each child. Comments are skipped. A key ending in "[]" collects
 * every value given under it into a list. Only reading is handled.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Foundation.Vpn.Hydra.Configuration.Patch
{
    internal class DictionaryJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return typeof(IDictionary<string, object>).IsAssignableFrom(objectType);
        }

        /// <summary>
        /// Json.NET has already moved the reader onto the first token, so reading starts from that
        /// token.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            return ReadValue(reader);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotImplementedException();
        }

        private object ReadObject(JsonReader reader)
        {
            Dictionary<string, dynamic> ret = new Dictionary<string, dynamic>();
            while (reader.Read())
            {
                switch (reader.TokenType)
                {
                    // The switch ignores any token other than a property name or the object's end,
                    // such as a comment between properties.
                    case JsonToken.PropertyName:
                        String key = reader.Value.ToString();
                        if (!reader.Read()) throw new JsonSerializationException("Unexpected end when reading IDictionary<string, dynamic>");
                        dynamic value = ReadValue(reader);
                        // Repeated "[]" keys accumulate instead of overwriting. For example,
                        // {"x[]":1,"x[]":2} gives "x[]" → [1, 2], and the key keeps its "[]"
                        // suffix. Any other repeated key keeps its last value.
                        if (key.EndsWith("[]", StringComparison.OrdinalIgnoreCase))
                        {
                            if(ret.ContainsKey(key))
                                ret[key].Add(value);
                            else
                                ret[key] = new List<object> { value };
                        }
                        else
                            ret[key] = value;
                        break;
                    case JsonToken.EndObject:
                        return ret;
                }
            }

            // The input ran out before the closing brace was read.
            throw new JsonSerializationException("Unexpected end when reading IDictionary<string, object>");
        }

        private object ReadArray(JsonReader reader)
        {
            List<object> ret = new List<object>();
            while (reader.Read())
            {
                switch (reader.TokenType)
                {
                    case JsonToken.EndArray:
                        return ret;
                    case JsonToken.Comment:
                        break;
                    default:
                        // `ReadValue` consumes the whole item, including any nested object or
                        // array, so the loop continues after it.
                        dynamic arrayItem = ReadValue(reader);
                        ret.Add(arrayItem);
                        break;
                }
            }

            throw new JsonSerializationException("Unexpected end when reading IDictionary<string, dynamic>");
        }

        private object ReadValue(JsonReader reader)
        {
            // Comments before a value are skipped so that the switch sees the value's real token.
            // Input that ends during this skipping fails instead.
            while (reader.TokenType == JsonToken.Comment)
            {
                if (!reader.Read()) throw new JsonSerializationException("Unexpected Token when converting IDictionary<string, object>");
            }

            switch (reader.TokenType)
            {
                case JsonToken.StartObject:
                    return ReadObject(reader);
                case JsonToken.StartArray:
                    return ReadArray(reader);
                case JsonToken.Integer:
                case JsonToken.Float:
                case JsonToken.String:
                case JsonToken.Boolean:
                case JsonToken.Undefined:
                case JsonToken.Null:
                case JsonToken.Date:
                case JsonToken.Bytes:
                    // A scalar is returned as the reader parsed it. A `Null` token gives a C#
                    // null.
                    return reader.Value;
                default:
                    throw new JsonSerializationException(String.Format(CultureInfo.InvariantCulture, "Unexpected token when converting IDictionary<string, dynamic>: {0}", reader.TokenType));
            }
        }
    }
}
