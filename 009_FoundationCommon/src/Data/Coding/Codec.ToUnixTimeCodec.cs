/*
 * Encodes six date and time types as Unix-time Int64 counts, in seconds or milliseconds depending
 * on the kind chosen at construction. The object-typed Encode dispatches on the runtime type. The
 * typed overloads chain into two workers: DateTime, TimePoint and TimeOffset reach the
 * DateTimeOffset overload, and TimeDuration reaches the TimeSpan overload. Both the object path
 * and the explicit interface methods hand the resulting long to base.Encode.
 */
using System;
using Foundation.Annotations;
using Foundation.Common.Reflection;

namespace Foundation.Common.Data.Coding
{
    internal sealed class ToUnixTimeCodec : Codec, IDateTimeCodec, IDateTimeOffsetCodec, ITimeSpanCodec, ITimePointCodec, ITimeOffsetCodec, ITimeDurationCodec
    {
        /// <summary>
        /// Each of the six source types appears twice here, once with an Int64 target and once with
        /// an Object target. GetSupportedCodecPairs returns this array.
        /// </summary>
        internal static readonly ValueTuple<Type, Type>[] CodecPairs =
        {
            (TypeCache.DateTime, TypeCache.Int64),
            (TypeCache.DateTime, TypeCache.Object),
            (TypeCache.DateTimeOffset, TypeCache.Int64),
            (TypeCache.DateTimeOffset, TypeCache.Object),
            (TypeCache.TimeSpan, TypeCache.Int64),
            (TypeCache.TimeSpan, TypeCache.Object),
            (TypeCache.TimePoint, TypeCache.Int64),
            (TypeCache.TimePoint, TypeCache.Object),
            (TypeCache.TimeOffset, TypeCache.Int64),
            (TypeCache.TimeOffset, TypeCache.Object),
            (TypeCache.TimeDuration, TypeCache.Int64),
            (TypeCache.TimeDuration, TypeCache.Object)
        };

        private readonly UnixTimeKind m_Kind;

        /// <summary>
        /// Returns the <see cref="Data.UnixTimeKind"/> the encoder is going to encode values to.
        /// </summary>
        public UnixTimeKind Kind => m_Kind;

        /// <summary>
        /// The kind is not validated. Any value other than UnixTimeKind.Seconds selects
        /// milliseconds in both worker overloads.
        /// </summary>
        public ToUnixTimeCodec(UnixTimeKind kind)
        {
            m_Kind = kind;
        }

        /// <inheritdoc />
        public override object? Encode(object? value)
        {
            // A null value is checked here, and the checked result replaces value before its type
            // is read.
            value = value.NotNull(nameof(value));

            var t = value.GetType();

            // For example, DateTimeOffset 1970-01-01T00:00:01Z encodes to 1 in seconds mode and
            // 1000 in milliseconds mode. A type not listed below throws
            // ArgumentOutOfRangeException.
            if (t.IsDateTimeOffset())
                value = Encode((DateTimeOffset)value);
            else if (t.IsDateTime())
                value = Encode((DateTime)value);
            else if (t.IsTimeSpan())
                value = Encode((TimeSpan)value);

            else if (t.IsTimePoint())
                value = Encode((TimePoint)value);
            else if (t.IsTimeOffset())
                value = Encode((TimeOffset)value);
            else if (t.IsTimeDuration())
                value = Encode((TimeDuration)value);

            else
                throw new ArgumentOutOfRangeException(nameof(value));

            // The long computed above is boxed and passed through base.Encode, so the returned
            // object is whatever the base makes of it.
            return base.Encode(value);
        }

        /// <inheritdoc />
        public long Encode(DateTime value) => Encode((DateTimeOffset)value);

        /// <inheritdoc />
        public long Encode(DateTimeOffset value) => m_Kind == UnixTimeKind.Seconds ? value.ToUnixTimeSeconds() : value.ToUnixTimeMilliseconds();

        /// <inheritdoc />
        public long Encode(TimeDuration value) => Encode((TimeSpan)value);

        /// <inheritdoc />
        public long Encode(TimeOffset value) => Encode((DateTimeOffset)value);

        /// <inheritdoc />
        public long Encode(TimePoint value) => Encode((DateTime)value);

        /// <inheritdoc />
        public long Encode(TimeSpan value) => m_Kind == UnixTimeKind.Seconds ? Chrono.ToUnixTimeSeconds(value) : Chrono.ToUnixTimeMilliseconds(value);

        /// <inheritdoc />
        protected internal override ValueTuple<Type, Type>[] GetSupportedCodecPairs() => CodecPairs;

        #region Explicit interface implementations

        /// <summary>
        /// Each explicit implementation computes the long with the matching public overload, then
        /// routes it through base.Encode like the object path. The ! only asserts the result is
        /// non-null.
        /// </summary>
        object ICodec<DateTime, object>.Encode(DateTime value) => base.Encode(Encode(value))!;

        object ICodec<DateTimeOffset, object>.Encode(DateTimeOffset value) => base.Encode(Encode(value))!;

        object ICodec<TimeDuration, object>.Encode(TimeDuration value) => base.Encode(Encode(value))!;

        object ICodec<TimeOffset, object>.Encode(TimeOffset value) => base.Encode(Encode(value))!;

        object ICodec<TimePoint, object>.Encode(TimePoint value) => base.Encode(Encode(value))!;

        object ICodec<TimeSpan, object>.Encode(TimeSpan value) => base.Encode(Encode(value))!;

        #endregion
    }
}
