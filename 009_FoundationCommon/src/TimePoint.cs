/*
 * Wraps a DateTime in a sealed reference type so a time can be null. It converts implicitly both
 * ways, forwards parsing and formatting to DateTime, serializes as one Int64 entry, and implements
 * IConvertible on top of the wrapped value. Equality, hashing and ordering use DateTime's own
 * rules, which compare ticks and ignore Kind. The comparison operators rank null below any value
 * and treat two nulls as equal. The object overloads of Equals and CompareTo only recognise
 * TimePoint instances.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Dynamic;
using System.Globalization;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Foundation.Annotations;

namespace Foundation.Common
{
    [Serializable]
    [DebuggerDisplay("{" + nameof(Value) + "}")]
    public sealed class TimePoint : IComparable, IConvertible, IComparable<TimePoint>, IEquatable<TimePoint>, IFormattable, ISerializable
    {
        public static readonly TimePoint MinValue = DateTime.MinValue;

        public static readonly TimePoint MaxValue = DateTime.MaxValue;

        private readonly DateTime Value;

        /// <summary>
        /// Leaves Value at default(DateTime), which equals DateTime.MinValue with Kind Unspecified.
        /// </summary>
        public TimePoint()
        {
        }

        public TimePoint(DateTime value)
        {
            Value = value;
        }

        /// <summary>
        /// Reads back the single entry that GetObjectData writes. FromBinary restores the Kind, and
        /// a Local value comes back expressed in the current machine's local zone.
        /// </summary>
        private TimePoint(SerializationInfo info, StreamingContext context)
        {
            long time = info.GetInt64(nameof(DateTime));
            Value = DateTime.FromBinary(time);
        }

        /// <summary>
        /// Now carries Kind Local and UtcNow carries Kind Utc. Since equality ignores Kind, the two
        /// are compared by their tick counts alone.
        /// </summary>
        public static TimePoint Now => DateTime.Now;

        public static TimePoint UtcNow => DateTime.UtcNow;

        /// <summary>
        /// The source goes through Check.NotNull before Value is read.
        /// </summary>
        public static implicit operator DateTime(TimePoint source)
        {
            return Check.NotNull(source, nameof(source)).Value;
        }

        public static implicit operator TimePoint(DateTime source)
        {
            return new TimePoint(source);
        }

        /// <summary>
        /// Kind is ignored, so 10:00 Utc == 10:00 Local is true even though they are different
        /// instants.
        /// </summary>
        public static bool operator ==([AllowNull] TimePoint left, [AllowNull] TimePoint right)
        {
            return Equals(left, right);
        }

        public static bool operator !=([AllowNull] TimePoint left, [AllowNull] TimePoint right)
        {
            return !Equals(left, right);
        }

        /// <summary>
        /// A null left is less than any non-null right, and nothing is less than null because
        /// CompareTo returns 1 for it.
        /// </summary>
        public static bool operator <([AllowNull] TimePoint left, [AllowNull] TimePoint right)
        {
            if (left is not null)
            {
                return left.CompareTo(right) < 0;
            }
            return right is not null;
        }

        public static bool operator <=([AllowNull] TimePoint left, [AllowNull] TimePoint right)
        {
            // A null left is <= everything, null included.
            return left is null || !(left.CompareTo(right) > 0);
        }

        public static bool operator >([AllowNull] TimePoint left, [AllowNull] TimePoint right)
        {
            // With a null left, the lifted comparison yields false.
            return left?.CompareTo(right) > 0;
        }

        public static bool operator >=([AllowNull] TimePoint left, [AllowNull] TimePoint right)
        {
            // null >= null is true, and null >= a value is false.
            if (left is not null)
            {
                return left.CompareTo(right) >= 0;
            }
            return right is null;
        }

        /// <summary>
        /// ReferenceEquals handles the both-null case before the single-null check.
        /// </summary>
        public static bool Equals([AllowNull] TimePoint left, [AllowNull] TimePoint right)
        {
            if (ReferenceEquals(left, right))
            {
                return true;
            }
            if (left is null || right is null)
            {
                return false;
            }
            return left.Value == right.Value;
        }

        public static TimePoint Parse(string source, [AllowNull] IFormatProvider provider)
        {
            return new TimePoint(DateTime.Parse(source, provider));
        }

        public static TimePoint Parse(string source, [AllowNull] IFormatProvider provider, DateTimeStyles styles)
        {
            return new TimePoint(DateTime.Parse(source, provider, styles));
        }

        public static TimePoint ParseExact(string source, string format, [AllowNull] IFormatProvider provider)
        {
            return new TimePoint(DateTime.ParseExact(source, format, provider));
        }

        public static TimePoint ParseExact(string source, string format, [AllowNull] IFormatProvider provider, DateTimeStyles style)
        {
            return new TimePoint(DateTime.ParseExact(source, format, provider, style));
        }

        public static TimePoint ParseExact(string source, string[] formats, [AllowNull] IFormatProvider provider, DateTimeStyles style)
        {
            return new TimePoint(DateTime.ParseExact(source, formats, provider, style));
        }

        /// <summary>
        /// On failure the out value is null, as MaybeNullWhen(false) tells callers.
        /// </summary>
        public static bool TryParse(string? source, [MaybeNullWhen(false)] out TimePoint? result)
        {
            if (DateTime.TryParse(source, out var _result))
            {
                result = _result;
                return true;
            }
            result = null;
            return false;
        }

        public static bool TryParse(string? source, [AllowNull] IFormatProvider provider, DateTimeStyles styles, [MaybeNullWhen(false)] out TimePoint? result)
        {
            if (DateTime.TryParse(source, provider, styles, out var _result))
            {
                result = _result;
                return true;
            }
            result = null;
            return false;
        }

        public static bool TryParseExact(string? source, string? format, [AllowNull] IFormatProvider provider, DateTimeStyles styles, [MaybeNullWhen(false)] out TimePoint? result)
        {
            if (DateTime.TryParseExact(source, format, provider, styles, out var _result))
            {
                result = _result;
                return true;
            }
            result = null;
            return false;
        }

        public static bool TryParseExact(string? source, string?[]? formats, [AllowNull] IFormatProvider provider, DateTimeStyles styles, [MaybeNullWhen(false)] out TimePoint? result)
        {
            if (DateTime.TryParseExact(source, formats, provider, styles, out var _result))
            {
                result = _result;
                return true;
            }
            result = null;
            return false;
        }

        /// <summary>
        /// DateTime hashes its ticks without Kind, so values that Equals accepts always share a
        /// hash.
        /// </summary>
        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }

        /// <summary>
        /// Formats with the current culture, so the text varies with the thread culture. Use the
        /// format and provider overload for fixed output.
        /// </summary>
        public override string ToString()
        {
            return Value.ToString();
        }

        /// <summary>
        /// Anything that is not a TimePoint becomes null and returns false, because this instance
        /// is never null.
        /// </summary>
        public override bool Equals(object? obj)
        {
            return Equals(obj as TimePoint, this);
        }

        public int CompareTo(object? obj)
        {
            return CompareTo(obj as TimePoint);
        }

        /// <summary>
        /// Returning 1 for null places null first, which matches the operators.
        /// </summary>
        public int CompareTo([AllowNull] TimePoint other)
        {
            if (other is null)
            {
                return 1;
            }
            return Value.CompareTo(other.Value);
        }

        /// <summary>
        /// This public method also fulfils IConvertible.ToString(IFormatProvider).
        /// </summary>
        public string ToString(IFormatProvider provider)
        {
            return Value.ToString(provider);
        }

        /// <summary>
        /// Reporting DateTime lets Convert and other IConvertible consumers handle the value as a
        /// date.
        /// </summary>
        public TypeCode GetTypeCode()
        {
            return TypeCode.DateTime;
        }

        public bool Equals([AllowNull] TimePoint other)
        {
            return Equals(other, this);
        }

        public string ToString(string? format, IFormatProvider? formatProvider)
        {
            return Value.ToString(format, formatProvider);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            Check.NotNull(info, nameof(info));

            info.AddValue(nameof(DateTime), Value.ToBinary());
        }

        /// <summary>
        /// Convert's DateTime overloads for bool, char and the numeric types throw
        /// InvalidCastException, so each of these conversions fails and the provider goes unused.
        /// </summary>
        bool IConvertible.ToBoolean(IFormatProvider? provider)
        {
            return Convert.ToBoolean(Value);
        }

        char IConvertible.ToChar(IFormatProvider? provider)
        {
            return Convert.ToChar(Value);
        }

        sbyte IConvertible.ToSByte(IFormatProvider? provider)
        {
            return Convert.ToSByte(Value);
        }

        byte IConvertible.ToByte(IFormatProvider? provider)
        {
            return Convert.ToByte(Value);
        }

        short IConvertible.ToInt16(IFormatProvider? provider)
        {
            return Convert.ToInt16(Value);
        }

        ushort IConvertible.ToUInt16(IFormatProvider? provider)
        {
            return Convert.ToUInt16(Value);
        }

        int IConvertible.ToInt32(IFormatProvider? provider)
        {
            return Convert.ToInt32(Value);
        }

        uint IConvertible.ToUInt32(IFormatProvider? provider)
        {
            return Convert.ToUInt32(Value);
        }

        long IConvertible.ToInt64(IFormatProvider? provider)
        {
            return Convert.ToInt64(Value);
        }

        ulong IConvertible.ToUInt64(IFormatProvider? provider)
        {
            return Convert.ToUInt64(Value);
        }

        float IConvertible.ToSingle(IFormatProvider? provider)
        {
            return Convert.ToSingle(Value);
        }

        double IConvertible.ToDouble(IFormatProvider? provider)
        {
            return Convert.ToDouble(Value);
        }

        decimal IConvertible.ToDecimal(IFormatProvider? provider)
        {
            return Convert.ToDecimal(Value);
        }

        DateTime IConvertible.ToDateTime(IFormatProvider? provider)
        {
            return Value;
        }

        /// <summary>
        /// Hands the type and provider to DateTime's own ToType, so the supported target types and
        /// the failures are those of DateTime.
        /// </summary>
        object IConvertible.ToType(Type type, IFormatProvider? provider)
        {
            return ((IConvertible)Value).ToType(type, provider);
        }
    }
}
