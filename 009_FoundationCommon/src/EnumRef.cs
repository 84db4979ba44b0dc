/*
 * Wraps an enum value of type T in a nullable reference type that supports equality, ordering,
 * formatting, conversion and serialization. Each operation forwards to the stored enum value.
 * Nulls are handled by the operators, and a null instance sorts below every non-null one. The
 * implicit conversions let it stand in for T and back.
 */
using System.Runtime.Serialization;
using Foundation.Annotations;
using SystemEnum = System.Enum;

namespace Foundation.Common;

[Serializable]
public sealed class EnumRef<T> :
    IComparable,
    IConvertible,
    IComparable<EnumRef<T>>,
    IEquatable<EnumRef<T>>,
    IFormattable,
    ISerializable
    where T : SystemEnum
{
    private readonly T _value;

    public EnumRef(T value)
    {
        _value = value;
    }

    private EnumRef(SerializationInfo info, StreamingContext context)
    {
        Check.NotNull(info);
        // Reads the value with the concrete enum type under the same DebugDisplay.Value key that
        // GetObjectData writes.
        _value = (T)info.GetValue(DebugDisplay.Value, typeof(T));
    }

    public T Value => _value;

    /// <summary>
    /// Guarded by Check.NotNull because a null wrapper holds no enum value to return.
    /// </summary>
    public static implicit operator T(EnumRef<T> source) => Check.NotNull(source).Value;

    public static implicit operator EnumRef<T>(T source) => new EnumRef<T>(source);

    public static bool operator ==(EnumRef<T> left, EnumRef<T> right)
    {
        if (ReferenceEquals(left, right))
        {
            return true;
        }

        if (left is null || right is null)
        {
            return false;
        }

        // Two distinct wrappers are equal when their enum values are equal. Equals and GetHashCode
        // follow the same rule, so the wrappers behave consistently as dictionary keys.
        return left.Value.Equals(right.Value);
    }

    public static bool operator !=(EnumRef<T> left, EnumRef<T> right) => !(left == right);

    public static bool operator <(EnumRef<T> left, EnumRef<T> right)
    {
        // The null rules match the other comparison operators: null ranks lowest and is equal only
        // to null. So null < x is true for non-null x and false for null x.
        return left is not null ? left.CompareTo(right) < 0 : right is not null;
    }

    public static bool operator <=(EnumRef<T> left, EnumRef<T> right)
    {
        return left is null || !(left.CompareTo(right) > 0);
    }

    /// <summary>
    /// A null left side yields a null int?, and null &gt; 0 is false.
    /// </summary>
    public static bool operator >(EnumRef<T> left, EnumRef<T> right) => left?.CompareTo(right) > 0;

    public static bool operator >=(EnumRef<T> left, EnumRef<T> right)
    {
        return left is not null ? left.CompareTo(right) >= 0 : right is null;
    }

    public override int GetHashCode()
    {
        return Value.GetHashCode();
    }

    public override string ToString()
    {
        return Value.ToString()!;
    }

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        if (obj is EnumRef<T> item)
        {
            return Value.Equals(item.Value);
        }

        return false;
    }

    public int CompareTo(object obj)
    {
        return CompareTo(obj as EnumRef<T>);
    }

    public int CompareTo(EnumRef<T> other)
    {
        if (other is null)
        {
            return 1;
        }

        // Enum comparison orders by underlying numeric value, not by declaration order or name.
        return Value.CompareTo(other.Value);
    }

    /// <summary>
    /// The provider is ignored, and the result is the same name or number text as ToString().
    /// </summary>
    public string ToString(IFormatProvider provider)
    {
        return Value.ToString()!;
    }

    public TypeCode GetTypeCode()
    {
        // Reports the type code of the enum's underlying integral type, for example Int32 for an
        // enum with the default underlying type.
        return Convert.GetTypeCode(Value);
    }

    public bool Equals(EnumRef<T> other)
    {
        if (ReferenceEquals(this, other))
        {
            return true;
        }

        if (other is not null)
        {
            return Value.Equals(other.Value);
        }

        return false;
    }

    public string ToString(string format, IFormatProvider formatProvider)
    {
        // The format is an enum format string such as "G", "D", "X" or "F". The provider is not
        // used.
        return ((Enum)Value!).ToString(format);
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        Check.NotNull(info);
        info.AddValue(DebugDisplay.Value, Value);
    }

    bool IConvertible.ToBoolean(IFormatProvider provider)
    {
        // Each conversion forwards to the enum's own IConvertible together with the provider, so
        // the numeric targets convert the underlying integral value.
        return ((IConvertible)Value).ToBoolean(provider);
    }

    char IConvertible.ToChar(IFormatProvider provider)
    {
        return ((IConvertible)Value).ToChar(provider);
    }

    sbyte IConvertible.ToSByte(IFormatProvider provider)
    {
        return ((IConvertible)Value).ToSByte(provider);
    }

    byte IConvertible.ToByte(IFormatProvider provider)
    {
        return ((IConvertible)Value).ToByte(provider);
    }

    short IConvertible.ToInt16(IFormatProvider provider)
    {
        return ((IConvertible)Value).ToInt16(provider);
    }

    ushort IConvertible.ToUInt16(IFormatProvider provider)
    {
        return ((IConvertible)Value).ToUInt16(provider);
    }

    int IConvertible.ToInt32(IFormatProvider provider)
    {
        return ((IConvertible)Value).ToInt32(provider);
    }

    uint IConvertible.ToUInt32(IFormatProvider provider)
    {
        return ((IConvertible)Value).ToUInt32(provider);
    }

    long IConvertible.ToInt64(IFormatProvider provider)
    {
        return ((IConvertible)Value).ToInt64(provider);
    }

    ulong IConvertible.ToUInt64(IFormatProvider provider)
    {
        return ((IConvertible)Value).ToUInt64(provider);
    }

    float IConvertible.ToSingle(IFormatProvider provider)
    {
        return ((IConvertible)Value).ToSingle(provider);
    }

    double IConvertible.ToDouble(IFormatProvider provider)
    {
        return ((IConvertible)Value).ToDouble(provider);
    }

    decimal IConvertible.ToDecimal(IFormatProvider provider)
    {
        return ((IConvertible)Value).ToDecimal(provider);
    }

    DateTime IConvertible.ToDateTime(IFormatProvider provider)
    {
        return ((IConvertible)Value).ToDateTime(provider);
    }

    object IConvertible.ToType(Type type, IFormatProvider provider)
    {
        return ((IConvertible)Value).ToType(type, provider);
    }
}
