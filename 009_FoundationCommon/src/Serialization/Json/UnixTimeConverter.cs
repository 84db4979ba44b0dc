/*
 * Json.NET converter that writes DateTimeOffset and TimeSpan values, and their nullable forms, as
 * Unix milliseconds and reads them back. A DateTimeOffset is read as the instant, a TimeSpan as
 * the offset from the Unix epoch.
 */
using Newtonsoft.Json;
using System;
using Foundation.Annotations;

namespace Foundation.Common.Serialization.Json
{
    public class UnixTimeConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            Check.NotNull(writer, nameof(writer));

            // Values of any other type write nothing.
            switch (value)
            {
                case DateTimeOffset dateTimeOffset:
                    writer.WriteValue(dateTimeOffset.ToUnixTimeMilliseconds());
                    break;
                case TimeSpan timeSpan:
                    writer.WriteValue(timeSpan.ToUnixTimeMilliseconds());
                    break;
            }
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue,
            JsonSerializer serializer)
        {
            Check.NotNull(reader, nameof(reader));

            if (reader.Value == null)
                return null;

            // The reader value is cast straight to long, so a JSON integer 5000 means 5000
            // milliseconds after the epoch; values the conversion rejects read as null.
            if (!Chrono.TryFromUnixTimeMilliseconds((long) reader.Value, out DateTimeOffset dateTimeOffset))
                return null;

            var targetType = objectType == null ? null : (Nullable.GetUnderlyingType(objectType) ?? objectType);

            if (targetType == typeof(DateTimeOffset))
                return dateTimeOffset;

            // For TimeSpan, subtracting the epoch turns 90000 milliseconds into 1 minute 30
            // seconds; other target types yield null.
            return targetType == typeof(TimeSpan) ? dateTimeOffset - Chrono.UnixEpochOffsetUtc : (object) null;
        }

        public override bool CanConvert(Type objectType)
        {
            if (objectType == typeof(DateTimeOffset) || objectType == typeof(DateTimeOffset?))
                return true;

            if (objectType == typeof(TimeSpan) || objectType == typeof(TimeSpan?))
                return true;

            return false;
        }
    }
}
