/*
 * Wraps a double in a reference type so it can be null, compared, formatted, parsed, converted and
 * serialized like the primitive. Every operation reads the single stored value. A null instance
 * sorts below every non-null one, and the implicit conversions move freely between the wrapper and
 * double. Serialization writes and reads the value under the same DebugDisplay.Value key.
 */
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;
using Foundation.Annotations;

namespace Foundation.Common;

[Serializable]
[DebuggerDisplay("{Value}")]
public sealed class DoublePrecision : IComparable,
                                      IConvertible,
                                      IComparable<DoublePrecision>,
                                      IEquatable<DoublePrecision>,
                                      IFormattable,
                                      ISerializable
{
    private readonly double _value;

    /// <summary>
    /// Leaves the value at its default of 0.
    /// </summary>
    public DoublePrecision()
    {
    }

    public DoublePrecision(double value)
    {
        _value = value;
    }

    /// <summary>
    /// Reads back the entry that GetObjectData stores under DebugDisplay.Value, so the two keys
    /// must stay identical.
    /// </summary>
    private DoublePrecision(SerializationInfo info, StreamingContext context)
    {
        _value = info.GetDouble(DebugDisplay.Value);
    }

    private double Value => _value;

    /// <summary>
    /// Guarded by Check.NotNull because a null wrapper has no double to yield.
    /// </summary>
    public static implicit operator double(DoublePrecision source) => Check.NotNull(source).Value;

    public static implicit operator DoublePrecision(double source) => new DoublePrecision(source);

    public static bool operator ==(DoublePrecision left, DoublePrecision right) => Equals(left, right);

    public static bool operator !=(DoublePrecision left, DoublePrecision right) => !Equals(left, right);

    /// <summary>
    /// With a null left side the result is true only when right is non-null, since null is ranked
    /// lowest. So null &lt; 1.0 is true and null &lt; null is false.
    /// </summary>
    public static bool operator <(DoublePrecision left, DoublePrecision right)
    {
        return left is not null ? left.CompareTo(right) < 0 : right is not null;
    }

    public static bool operator <=(DoublePrecision left, DoublePrecision right)
    {
        // A null left side is less than or equal to anything, including another null.
        return left is null || !(left.CompareTo(right) > 0);
    }

    public static bool operator >(DoublePrecision left, DoublePrecision right) =>
        left?.CompareTo(right) > 0;

    public static bool operator >=(DoublePrecision left, DoublePrecision right)
    {
        // With a null left side the result is true only when right is also null, because nulls
        // rank equal only to each other.
        return left is not null ? left.CompareTo(right) >= 0 : right is null;
    }

    public static bool Equals(DoublePrecision left, DoublePrecision right)
    {
        if (ReferenceEquals(left, right))
        {
            return true;
        }

        if (left is null || right is null)
        {
            return false;
        }

        // double.Equals treats NaN as equal to NaN, unlike the == operator on raw doubles, so two
        // NaN wrappers compare equal.
        return left.Value.Equals(right.Value);
    }

    public static DoublePrecision Parse(string source)
    {
        return new DoublePrecision(double.Parse(source));
    }

    public static DoublePrecision Parse(string source, IFormatProvider provider)
    {
        return new DoublePrecision(double.Parse(source, provider));
    }

    public static DoublePrecision Parse(string source, NumberStyles style)
    {
        return new DoublePrecision(double.Parse(source, style));
    }

    public static DoublePrecision Parse(string source, NumberStyles style, IFormatProvider provider)
    {
        return new DoublePrecision(double.Parse(source, style, provider));
    }

    public static bool TryParse(
        string source,
        [NotNullWhen(true)] out DoublePrecision result)
    {
        // The result is assigned through the implicit conversion only on success, so it is
        // non-null exactly when parsing succeeded.
        result = null;
        if (double.TryParse(source, out var value))
        {
            result = value;
        }

        return result is not null;
    }

    public static bool TryParse(
        string source,
        NumberStyles style,
        IFormatProvider provider,
        [NotNullWhen(true)] out DoublePrecision result)
    {
        result = null;
        if (double.TryParse(source, style, provider, out var value))
        {
            result = value;
        }

        return result is not null;
    }

    public override int GetHashCode()
    {
        return Value.GetHashCode();
    }

    public override string ToString()
    {
        return Value.ToString();
    }

    public override bool Equals(object obj)
    {
        // Any object that is not a DoublePrecision becomes null through the as-cast and compares
        // unequal.
        return Equals(obj as DoublePrecision);
    }

    public int CompareTo(object obj)
    {
        // A non-DoublePrecision argument becomes null and therefore compares as greater, returning
        // 1.
        return CompareTo(obj as DoublePrecision);
    }

    public int CompareTo(DoublePrecision other)
    {
        if (other is null)
        {
            return 1;
        }

        // double.CompareTo orders NaN below every other value, including negative infinity.
        return Value.CompareTo(other.Value);
    }

    public string ToString(IFormatProvider provider)
    {
        return Value.ToString(provider);
    }

    public TypeCode GetTypeCode()
    {
        return TypeCode.Double;
    }

    public bool Equals(DoublePrecision other)
    {
        return Equals(other, this);
    }

    public string ToString(string format, IFormatProvider formatProvider)
    {
        return Value.ToString(format, formatProvider);
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        Check.NotNull(info);
        // Uses the same key the serialization constructor reads.
        info.AddValue(DebugDisplay.Value, Value);
    }

    /// <summary>
    /// The IConvertible members ignore the provider and go through Convert. The integer targets
    /// round to the nearest value with ties to even, so 2.5 gives 2 and 3.5 gives 4.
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
        return Convert.ToInt64(Value);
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
        return Value;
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
        // Delegates to double's own IConvertible so the requested target type and provider are
        // honoured.
        return ((IConvertible)Value).ToType(type, provider);
    }
}
