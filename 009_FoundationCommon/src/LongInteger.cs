/*
 * Wraps a 64-bit integer in an immutable reference type that compares, hashes, formats, parses and
 * converts exactly as its long value does. Conversions from long reuse shared instances for 0
 * through 9, so equal values may or may not be the same object. Equality and ordering go through
 * the static Equals and CompareTo, which place null below every instance. The value round-trips
 * through serialization under a single key, written by GetObjectData and read by the private
 * constructor.
 */
using Foundation.Annotations;
using System;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;

namespace Foundation.Common
{
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("{Value}")]
    public sealed class LongInteger :
        IComparable,
        IConvertible,
        IComparable<LongInteger>,
        IEquatable<LongInteger>,
        IFormattable,
        ISerializable
    {
        public static readonly LongInteger MinValue = new LongInteger(long.MinValue);
        public static readonly LongInteger MaxValue = new LongInteger(long.MaxValue);
        /// <summary>
        /// Shared instances for 0 through 9; Range(0, 10) yields ten values starting at 0, so 10
        /// itself is not cached.
        /// </summary>
        internal static readonly LongInteger[] ZeroToTen = Enumerable.Range(0, 10).Select(i => new LongInteger(i)).ToArray();

        private readonly long value;

        /// <summary>
        /// Leaves value at its default of 0.
        /// </summary>
        public LongInteger()
        {
        }

        public LongInteger(long value)
        {
            this.value = value;
        }

        private LongInteger(SerializationInfo info, StreamingContext context)
        {
            value = info.GetInt64(nameof(value));
        }

        private long Value => value;

        [NotNull]
        public static implicit operator long(LongInteger source) => Check.NotNull(source, nameof(source)).Value;

        [NotNull]
        public static implicit operator LongInteger(long source)
        {
            // Example: 7 returns ZeroToTen[7], the same object each time, while 10 or -1 allocates
            // a new instance.
            return source >= 0 && source < ZeroToTen.Length
                ? ZeroToTen[source]
                : new LongInteger(source);
        }

        public static bool operator ==(LongInteger left, LongInteger right) => Equals(left, right);

        public static bool operator !=(LongInteger left, LongInteger right) => !Equals(left, right);

        public static bool operator <(LongInteger left, LongInteger right)
        {
            // A null left is less than any non-null right but not less than null; a non-null left
            // relies on CompareTo, which treats a null right as smaller.
            return left is null ? !(right is null) : left.CompareTo(right) < 0;
        }

        /// <summary>
        /// For a null left the lifted comparison null &gt; 0 is false, so null &lt;= anything,
        /// including null, returns true.
        /// </summary>
        public static bool operator <=(LongInteger left, LongInteger right) => !(left?.CompareTo(right) > 0);

        /// <summary>
        /// A null left yields false, since the lifted comparison with null is false.
        /// </summary>
        public static bool operator >(LongInteger left, LongInteger right) => left?.CompareTo(right) > 0;

        public static bool operator >=(LongInteger left, LongInteger right) => left is null ? right is null : left.CompareTo(right) >= 0;

        public static bool Equals(LongInteger left, LongInteger right)
        {
            // ReferenceEquals also covers both sides being null, so null == null is true.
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

        [CanBeNull]
        public static LongInteger Parse(string source) => new LongInteger(long.Parse(source));

        [CanBeNull]
        public static LongInteger Parse(string source, IFormatProvider provider) => new LongInteger(long.Parse(source, provider));

        [CanBeNull]
        public static LongInteger Parse(string source, NumberStyles style) => new LongInteger(long.Parse(source, style));

        [CanBeNull]
        public static LongInteger Parse(string source, NumberStyles style, IFormatProvider provider) => new LongInteger(long.Parse(source, style, provider));

        /// <summary>
        /// Assigning through the implicit conversion means small parsed values come back as the
        /// cached instances; the return is true only when long.TryParse succeeded, since result
        /// stays null otherwise.
        /// </summary>
        public static bool TryParse(string source, [System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out LongInteger result)
        {
            result = null;
            if (long.TryParse(source, out var l))
            {
                result = l;
            }

            return result != null;
        }

        public static bool TryParse(string source, NumberStyles style, IFormatProvider provider, [System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out LongInteger result)
        {
            result = null;
            if (long.TryParse(source, style, provider, out var l))
            {
                result = l;
            }

            return result != null;
        }

        public override int GetHashCode() => Value.GetHashCode();

        public override string ToString() => Value.ToString();

        public override bool Equals(object obj)
        {
            // An argument that is not a LongInteger becomes null and compares unequal, because
            // this instance is never null here.
            return Equals(obj as LongInteger, this);
        }

        public int CompareTo(object obj)
        {
            return CompareTo(obj as LongInteger);
        }

        public int CompareTo(LongInteger other)
        {
            // The == here is the overloaded operator, so this is a null check through Equals; any
            // instance sorts after null.
            return other == null ? 1 : Value.CompareTo(other.Value);
        }

        public string ToString(IFormatProvider provider) => Value.ToString(provider);

        public TypeCode GetTypeCode() => TypeCode.Int64;

        public bool Equals(LongInteger other) => Equals(other, this);

        public string ToString(string format, IFormatProvider formatProvider) => Value.ToString(format, formatProvider);

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            Check.NotNull(info, nameof(info));

            // The key must match the one the serialization constructor reads.
            info.AddValue(nameof(value), Value);
        }

        /// <summary>
        /// Each IConvertible member ignores the provider and delegates to Convert, whose narrowing
        /// conversions check ranges, so a value outside the target type raises OverflowException;
        /// ToBoolean yields true for any nonzero value.
        /// </summary>
        bool IConvertible.ToBoolean(IFormatProvider provider)
        {
            return Convert.ToBoolean(Value);
        }

        char IConvertible.ToChar(IFormatProvider provider)
        {
            return Convert.ToChar(Value);
        }

        sbyte IConvertible.ToSByte(IFormatProvider provider)
        {
            return Convert.ToSByte(Value);
        }

        byte IConvertible.ToByte(IFormatProvider provider)
        {
            return Convert.ToByte(Value);
        }

        short IConvertible.ToInt16(IFormatProvider provider)
        {
            return Convert.ToInt16(Value);
        }

        ushort IConvertible.ToUInt16(IFormatProvider provider)
        {
            return Convert.ToUInt16(Value);
        }

        int IConvertible.ToInt32(IFormatProvider provider)
        {
            return Convert.ToInt32(Value);
        }

        uint IConvertible.ToUInt32(IFormatProvider provider)
        {
            return Convert.ToUInt32(Value);
        }

        long IConvertible.ToInt64(IFormatProvider provider)
        {
            return Value;
        }

        ulong IConvertible.ToUInt64(IFormatProvider provider)
        {
            return Convert.ToUInt64(Value);
        }

        float IConvertible.ToSingle(IFormatProvider provider)
        {
            return Convert.ToSingle(Value);
        }

        double IConvertible.ToDouble(IFormatProvider provider)
        {
            return Convert.ToDouble(Value);
        }

        decimal IConvertible.ToDecimal(IFormatProvider provider)
        {
            return Convert.ToDecimal(Value);
        }

        DateTime IConvertible.ToDateTime(IFormatProvider provider)
        {
            return Convert.ToDateTime(Value);
        }

        object IConvertible.ToType(Type type, IFormatProvider provider)
        {
            // Boxes the long and lets its own IConvertible handle the requested type.
            return ((IConvertible)Value).ToType(type, provider);
        }
    }
}
