/*
 * Wraps a DateTimeOffset in a sealed reference type so a time can be null. It converts implicitly
 * both ways to DateTimeOffset and DateTime, has operators that mix the wrapper with raw
 * DateTimeOffset values, forwards parsing and formatting to DateTimeOffset, and supports binary
 * serialization. Equality, hashing and ordering all go through the wrapped value, so they compare
 * the UTC instant and ignore the offset. In every comparison operator a null wrapper sorts below
 * any value, and two nulls count as equal. Serialization writes the clock time and the offset as
 * two Int64 entries, which the private constructor reads back under the same names.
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
    /// <summary>
    /// Because this is a class, MinValue, MaxValue and each converted value are separate instances,
    /// so compare them with == or Equals, which look at the wrapped value, rather than by
    /// reference.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{" + nameof(Value) + "}")]
    public sealed class TimeOffset : IComparable, IComparable<TimeOffset>, IEquatable<TimeOffset>, IComparable<DateTimeOffset>, IEquatable<DateTimeOffset>, IFormattable, ISerializable
    {
        public static readonly TimeOffset MinValue = DateTimeOffset.MinValue;

        public static readonly TimeOffset MaxValue = DateTimeOffset.MaxValue;

        /// <summary>
        /// Only the constructors assign this field, so an instance never changes after it is built.
        /// </summary>
        private readonly DateTimeOffset Value;

        /// <summary>
        /// Leaves Value at default(DateTimeOffset), which is the same instant as MinValue with a
        /// zero offset.
        /// </summary>
        public TimeOffset()
        {
        }

        public TimeOffset(DateTimeOffset value)
        {
            Value = value;
        }

        /// <summary>
        /// The offset comes from the DateTime's Kind. Utc gives +00:00, while Local or Unspecified
        /// gives the local zone's offset for that date, so 10:00 Utc becomes 10:00 +00:00.
        /// </summary>
        public TimeOffset(DateTime dateTime)
        {
            Value = new DateTimeOffset(dateTime);
        }

        /// <summary>
        /// DateTimeOffset rejects a Utc Kind with a non-zero offset and a Local Kind whose offset
        /// differs from the local zone's. It also rejects offsets that are not whole minutes or
        /// that exceed 14 hours.
        /// </summary>
        public TimeOffset(DateTime dateTime, TimeSpan offset)
        {
            Value = new DateTimeOffset(dateTime, offset);
        }

        /// <summary>
        /// The key names come from nameof on the DateTime and Offset properties, so renaming either
        /// property changes the keys and payloads written under the old names stop loading. The
        /// stored clock time has Kind Unspecified, so any offset is accepted when the value is
        /// rebuilt.
        /// </summary>
        private TimeOffset(SerializationInfo info, StreamingContext context)
        {
            long time = info.GetInt64(nameof(DateTime));
            long offsetTicks = info.GetInt64(nameof(Offset));
            Value = new DateTimeOffset(DateTime.FromBinary(time), TimeSpan.FromTicks(offsetTicks));
        }

        public static TimeOffset Now => DateTimeOffset.Now;

        public static TimeOffset UtcNow => DateTimeOffset.UtcNow;

        /// <summary>
        /// Returns the clock reading at Offset with Kind Unspecified, so 12:00 +02:00 yields 12:00,
        /// not the UTC 10:00.
        /// </summary>
        public DateTime DateTime => Value.DateTime;

        public TimeSpan Offset => Value.Offset;

        /// <summary>
        /// The source goes through Check.NotNull before Value is read.
        /// </summary>
        public static implicit operator DateTimeOffset(TimeOffset source)
        {
            return Check.NotNull(source, nameof(source)).Value;
        }

        public static implicit operator TimeOffset(DateTimeOffset source)
        {
            return new TimeOffset(source);
        }

        /// <summary>
        /// The offset is dropped here. Converting 12:00 +02:00 to DateTime and back gives 12:00
        /// Unspecified, which then picks up the local offset and is a different instant unless the
        /// local zone is +02:00.
        /// </summary>
        public static implicit operator DateTime(TimeOffset source)
        {
            return Check.NotNull(source, nameof(source)).Value.DateTime;
        }

        public static implicit operator TimeOffset(DateTime source)
        {
            return new TimeOffset(source);
        }

        /// <summary>
        /// Compares instants, so 12:00 +02:00 == 10:00 +00:00 is true.
        /// </summary>
        public static bool operator ==(TimeOffset left, TimeOffset right)
        {
            return Equals(left, right);
        }

        public static bool operator ==(DateTimeOffset left, TimeOffset right)
        {
            return Equals(left, right);
        }

        public static bool operator ==(TimeOffset left, DateTimeOffset right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(TimeOffset left, TimeOffset right)
        {
            return !Equals(left, right);
        }

        public static bool operator !=(DateTimeOffset left, TimeOffset right)
        {
            // A null right side makes this true, since == against null is false.
            return !(left == right);
        }

        public static bool operator !=(TimeOffset left, DateTimeOffset right)
        {
            // Same as above: with a null left side == returns false and != returns true.
            return !(left == right);
        }

        /// <summary>
        /// A null left is less than any non-null right but not less than null. A non-null left is
        /// never less than null, because CompareTo returns 1 for null.
        /// </summary>
        public static bool operator <(TimeOffset left, TimeOffset right)
        {
            if (left is not null)
            {
                return left.CompareTo(right) < 0;
            }
            return right is not null;
        }

        public static bool operator <(DateTimeOffset left, TimeOffset right)
        {
            // With a null right, the lifted null > 0 is false, so no value is less than null.
            // Otherwise the operands are swapped, and right > left means left < right.
            return right?.CompareTo(left) > 0;
        }

        public static bool operator <(TimeOffset left, DateTimeOffset right)
        {
            return left is null || left.CompareTo(right) < 0;
        }

        public static bool operator <=(TimeOffset left, TimeOffset right)
        {
            // A null left is <= everything, null included.
            return left is null || !(left.CompareTo(right) > 0);
        }

        public static bool operator <=(DateTimeOffset left, TimeOffset right)
        {
            return right?.CompareTo(left) >= 0;
        }

        public static bool operator <=(TimeOffset left, DateTimeOffset right)
        {
            return left is null || !(left.CompareTo(right) > 0);
        }

        public static bool operator >(TimeOffset left, TimeOffset right)
        {
            // With a null left, ?. yields a null int?, and the lifted > makes the result false. A
            // non-null left against a null right compares as 1, which makes it true.
            return left?.CompareTo(right) > 0;
        }

        public static bool operator >(DateTimeOffset left, TimeOffset right)
        {
            // Every value is greater than a null right.
            return right is null || right.CompareTo(left) < 0;
        }

        public static bool operator >(TimeOffset left, DateTimeOffset right)
        {
            return left?.CompareTo(right) > 0;
        }

        /// <summary>
        /// null &gt;= null is true, and null &gt;= a value is false.
        /// </summary>
        public static bool operator >=(TimeOffset left, TimeOffset right)
        {
            if (left is not null)
            {
                return left.CompareTo(right) >= 0;
            }
            return right is null;
        }

        public static bool operator >=(DateTimeOffset left, TimeOffset right)
        {
            return right is null || !(right.CompareTo(left) > 0);
        }

        public static bool operator >=(TimeOffset left, DateTimeOffset right)
        {
            return left?.CompareTo(right) >= 0;
        }

        /// <summary>
        /// ReferenceEquals also covers the case where both sides are null, so the null check after
        /// it only sees exactly one null.
        /// </summary>
        public static bool Equals(TimeOffset left, TimeOffset right)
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

        public static bool Equals(DateTimeOffset left, TimeOffset right)
        {
            return right is not null && left == right.Value;
        }

        public static bool Equals(TimeOffset left, DateTimeOffset right)
        {
            return left is not null && left.Value == right;
        }

        public static TimeOffset Parse(string source)
        {
            return new TimeOffset(DateTimeOffset.Parse(source));
        }

        public static TimeOffset Parse(string source, IFormatProvider provider)
        {
            return new TimeOffset(DateTimeOffset.Parse(source, provider));
        }

        public static TimeOffset Parse(string source, IFormatProvider provider, DateTimeStyles style)
        {
            return new TimeOffset(DateTimeOffset.Parse(source, provider, style));
        }

        public static TimeOffset ParseExact(string source, string format, IFormatProvider provider)
        {
            return new TimeOffset(DateTimeOffset.ParseExact(source, format, provider));
        }

        public static TimeOffset ParseExact(string source, string format, IFormatProvider provider, DateTimeStyles style)
        {
            return new TimeOffset(DateTimeOffset.ParseExact(source, format, provider, style));
        }

        public static TimeOffset ParseExact(string source, string[] formats, IFormatProvider provider, DateTimeStyles style)
        {
            return new TimeOffset(DateTimeOffset.ParseExact(source, formats, provider, style));
        }

        /// <summary>
        /// _result stays null unless parsing succeeds, and the implicit conversion then wraps the
        /// parsed value. Success is read back from whether result is non-null, so the return value
        /// and the out value always agree.
        /// </summary>
        public static bool TryParse(string? source, [NotNullWhen(true)] out TimeOffset? result)
        {
            var _result = default(TimeOffset);
            if (DateTimeOffset.TryParse(source, out var __result))
            {
                _result = __result;
            }
            return (result = _result) is not null;
        }

        public static bool TryParse(string? source, IFormatProvider provider, DateTimeStyles styles, [NotNullWhen(true)] out TimeOffset? result)
        {
            var _result = default(TimeOffset);
            if (DateTimeOffset.TryParse(source, provider, styles, out var __result))
            {
                _result = __result;
            }
            return (result = _result) is not null;
        }

        public static bool TryParseExact(string? source, string? format, IFormatProvider provider, DateTimeStyles styles, [NotNullWhen(true)] out TimeOffset? result)
        {
            var _result = default(TimeOffset);
            if (DateTimeOffset.TryParseExact(source, format, provider, styles, out var __result))
            {
                _result = __result;
            }
            return (result = _result) is not null;
        }

        public static bool TryParseExact(string? source, string?[]? formats, IFormatProvider provider, DateTimeStyles styles, [NotNullWhen(true)] out TimeOffset? result)
        {
            var _result = default(TimeOffset);
            if (DateTimeOffset.TryParseExact(source, formats, provider, styles, out var __result))
            {
                _result = __result;
            }
            return (result = _result) is not null;
        }

        /// <summary>
        /// DateTimeOffset hashes its UTC instant, so values that Equals treats as equal, even with
        /// different offsets, get the same hash.
        /// </summary>
        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }

        /// <summary>
        /// The invariant culture keeps this text the same whatever the current thread culture is.
        /// </summary>
        public override string ToString()
        {
            return Value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Also matches a boxed DateTimeOffset that holds the same instant, which agrees with the
        /// mixed == overloads.
        /// </summary>
        public override bool Equals(object? obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            if (obj is TimeOffset other && Value == other.Value)
            {
                return true;
            }
            if (obj is DateTimeOffset value)
            {
                return Value == value;
            }
            return false;
        }

        /// <summary>
        /// A null provider makes DateTimeOffset format with the current culture, unlike the
        /// parameterless ToString.
        /// </summary>
        public string ToString(IFormatProvider? formatProvider)
        {
            return Value.ToString(formatProvider);
        }

        /// <summary>
        /// Null and any object that is not a TimeOffset become null here, take the null branch
        /// below, and yield 1.
        /// </summary>
        public int CompareTo(object? obj)
        {
            return CompareTo(obj as TimeOffset);
        }

        public int CompareTo(DateTimeOffset other)
        {
            return Value.CompareTo(other);
        }

        /// <summary>
        /// Returning 1 for null places null before every instance, which matches the operators.
        /// </summary>
        public int CompareTo(TimeOffset? other)
        {
            if (other is null)
            {
                return 1;
            }
            return Value.CompareTo(other.Value);
        }

        public bool Equals(DateTimeOffset other)
        {
            return Value == other;
        }

        /// <summary>
        /// The static Equals is symmetric, so the argument order does not change the result.
        /// </summary>
        public bool Equals(TimeOffset other)
        {
            return Equals(other, this);
        }

        public string ToString(string? format, IFormatProvider? formatProvider)
        {
            return Value.ToString(format, formatProvider);
        }

        /// <summary>
        /// Writes the exact counterpart of what the private constructor reads: ToBinary of the
        /// Unspecified clock time, plus the offset as ticks.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            Check.NotNull(info, nameof(info));

            info.AddValue(nameof(DateTime), Value.DateTime.ToBinary());
            info.AddValue(nameof(Offset), Value.Offset.Ticks);
        }
    }
}
