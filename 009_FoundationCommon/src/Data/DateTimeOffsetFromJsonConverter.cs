/*
 * Reads DateTimeOffset values from JSON with Json.NET, accepting either a plain token or an object
 * holding a date-hour and an optional offset in minutes. ReadJson sends objects to
 * TryGetDateTimeOffset, which builds the value from those two fields, while any other token goes
 * through ordinary conversion.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

namespace Foundation.Common.Data
{
    public class DateTimeOffsetFromJsonConverter : CustomCreationConverter<DateTimeOffset>
    {
        public override DateTimeOffset Create(Type objectType)
        {
            return default(DateTimeOffset);
        }

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(DateTimeOffset) || base.CanConvert(objectType);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Non-object tokens, such as date strings, are converted straight to the requested
            // type without this converter's object rules.
            if (reader.TokenType != JsonToken.StartObject)
            {
                return JToken.Load(reader).ToObject(objectType);
            }

            var jObject = JObject.Load(reader);
            DateTimeOffset dateTimeOffset;

            if (TryGetDateTimeOffset(jObject, serializer, out dateTimeOffset))
            {
                return dateTimeOffset;
            }

            // An object without the N.DateHour key yields null rather than a default value.
            return null;
        }

        private static bool TryGetDateTimeOffset(JObject jObject, JsonSerializer serializer, out DateTimeOffset result)
        {
            result = default(DateTimeOffset);

            JToken jDateTime;
            // Key matching ignores case, so differently cased property names still match.
            if (!jObject.TryGetValue(N.DateHour, StringComparison.OrdinalIgnoreCase, out jDateTime))
            {
                return false;
            }

            var dateTime = jDateTime.ToObject<DateTime>(serializer);
            var offset = TimeSpan.Zero;

            JToken jOffsetMinutes;
            // A missing offset key, or one whose value is zero, leaves the offset at zero and
            // falls through to the constructor below, which pairs the date-hour with a zero
            // offset.
            if (jObject.TryGetValue(N.OffsetMinutes, StringComparison.OrdinalIgnoreCase, out jOffsetMinutes))
            {
                offset = TimeSpan.FromMinutes(jOffsetMinutes.ToObject<long>(serializer));
                if (offset != TimeSpan.Zero)
                {
                    // A non-zero offset shows the same instant at that offset. For example, 90
                    // minutes gives an offset of 1:30 applied to the local-converted date-hour.
                    result = new DateTimeOffset(dateTime.ToLocalTime()).ToOffset(offset);
                    return true;
                }
            }

            result = new DateTimeOffset(dateTime, offset);

            return true;
        }
    }
}
