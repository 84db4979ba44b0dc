using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Foundation.Common
{
    /// <summary>
    /// A reference-type wrapper around a bool, so a flag can be absent (null), as Integer is for
    /// int. It converts to and from bool and reports TypeCode.Boolean.
    /// </summary>
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("{Value}")]
    public sealed class Bool : IConvertible, IEquatable<Bool>
    {
        public static readonly Bool True = new Bool(true);
        public static readonly Bool False = new Bool(false);

        private readonly bool _value;

        private Bool(bool value)
        {
            _value = value;
        }

        public bool Value => _value;

        public static implicit operator bool(Bool source) => source?._value ?? throw new ArgumentNullException(nameof(source));

        public static implicit operator Bool(bool source) => source ? True : False;

        public static bool operator ==(Bool left, Bool right) => Equals(left, right);

        public static bool operator !=(Bool left, Bool right) => !Equals(left, right);

        public static bool TryParse(string source, [NotNullWhen(true)] out Bool result)
        {
            if (bool.TryParse(source, out var value))
            {
                result = value;
                return true;
            }

            result = null;
            return false;
        }

        public bool Equals(Bool other) => other is object && other._value == _value;

        public override bool Equals(object obj) => Equals(obj as Bool);

        public override int GetHashCode() => _value.GetHashCode();

        public override string ToString() => _value.ToString();

        public TypeCode GetTypeCode() => TypeCode.Boolean;

        private IConvertible Convertible => _value;

        bool IConvertible.ToBoolean(IFormatProvider provider) => _value;
        char IConvertible.ToChar(IFormatProvider provider) => Convertible.ToChar(provider);
        sbyte IConvertible.ToSByte(IFormatProvider provider) => Convertible.ToSByte(provider);
        byte IConvertible.ToByte(IFormatProvider provider) => Convertible.ToByte(provider);
        short IConvertible.ToInt16(IFormatProvider provider) => Convertible.ToInt16(provider);
        ushort IConvertible.ToUInt16(IFormatProvider provider) => Convertible.ToUInt16(provider);
        int IConvertible.ToInt32(IFormatProvider provider) => Convertible.ToInt32(provider);
        uint IConvertible.ToUInt32(IFormatProvider provider) => Convertible.ToUInt32(provider);
        long IConvertible.ToInt64(IFormatProvider provider) => Convertible.ToInt64(provider);
        ulong IConvertible.ToUInt64(IFormatProvider provider) => Convertible.ToUInt64(provider);
        float IConvertible.ToSingle(IFormatProvider provider) => Convertible.ToSingle(provider);
        double IConvertible.ToDouble(IFormatProvider provider) => Convertible.ToDouble(provider);
        decimal IConvertible.ToDecimal(IFormatProvider provider) => Convertible.ToDecimal(provider);
        DateTime IConvertible.ToDateTime(IFormatProvider provider) => Convertible.ToDateTime(provider);
        string IConvertible.ToString(IFormatProvider provider) => _value.ToString(provider);
        object IConvertible.ToType(Type conversionType, IFormatProvider provider) =>
            conversionType == typeof(Bool) ? this : Convertible.ToType(conversionType, provider);
    }
}
