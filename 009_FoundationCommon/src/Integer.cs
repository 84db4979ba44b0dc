/*
 * Wraps a 32-bit int in an immutable, sealed reference type, so a value can be null yet still be
 * compared, formatted, converted and serialized. Implicit conversion from int hands out shared
 * cached instances for 0 through 9, while conversion back to int requires a non-null source.
 * Equality and ordering compare the wrapped value, and null sorts before every instance.
 * Serialization writes the value under the key "Value", and the private constructor reads it back
 * under that same key.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using Foundation.Annotations;

namespace Foundation.Common
{
    [Serializable]
    [System.Diagnostics.DebuggerDisplay( "{Value}" )]
    public sealed class Integer : IComparable, IConvertible, IComparable<Integer>, IEquatable<Integer>, IFormattable, ISerializable
    {
        public static readonly Integer MinValue = new Integer( int.MinValue );
        public static readonly Integer MaxValue = new Integer( int.MaxValue );
        /// <summary>
        /// Range(0, 10) yields the ten values 0 through 9, not 0 through 10. The instances can be
        /// shared because _value is readonly.
        /// </summary>
        internal static readonly Integer[] ZeroToTen = Enumerable.Range( 0, 10 ).Select( i => new Integer( i ) ).ToArray();

        private readonly int _value;

        /// <summary>
        /// Leaves the value at 0 but creates a new instance, distinct from ZeroToTen[0]. The two
        /// still compare equal because equality is by value.
        /// </summary>
        public Integer()
        {
            // Empty
        }

        public Integer( int value )
        {
            _value = value;
        }

        /// <summary>
        /// The key "Value" must match the one written in GetObjectData.
        /// </summary>
        private Integer( SerializationInfo info, StreamingContext context )
        {
            _value = info.GetInt32( "Value" );
        }

        private int Value => _value;

        /// <summary>
        /// Passes the source through Check.NotNull before reading it, so a null Integer is not
        /// silently turned into 0.
        /// </summary>
        public static implicit operator int( Integer source )
        {
            return Check.NotNull( source, nameof( source ) ).Value;
        }

        /// <summary>
        /// For example, 3 returns ZeroToTen[3], the same reference every time, while 10 or -1 each
        /// allocate a new instance. The result is never null despite the nullable return type.
        /// </summary>
        public static implicit operator Integer?( int source )
        {
            if (source >= 0 && source < ZeroToTen.Length)
                return ZeroToTen[source];

            return new Integer( source );
        }

        public static bool operator ==( Integer? left, Integer? right ) => Equals( left, right );

        public static bool operator !=( Integer? left, Integer? right ) => !Equals( left, right );

        /// <summary>
        /// null &lt; x is true for any non-null x, and null &lt; null is false. x &lt; null is
        /// false because CompareTo returns 1 for a null argument.
        /// </summary>
        public static bool operator <( Integer? left, Integer? right )
        {
            return null != left ? left.CompareTo( right ) < 0 : right != null;
        }

        /// <summary>
        /// null &lt;= anything is true, which keeps null as the smallest value.
        /// </summary>
        public static bool operator <=( Integer? left, Integer? right )
        {
            return null == left || !(left.CompareTo( right ) > 0);
        }

        /// <summary>
        /// When left is null, the lifted comparison of a null int? with 0 gives false, so null &gt;
        /// x is always false.
        /// </summary>
        public static bool operator >( Integer? left, Integer? right ) => left?.CompareTo( right ) > 0;

        /// <summary>
        /// null &gt;= null is true and null &gt;= x is false, while x &gt;= null is true because
        /// CompareTo(null) returns 1.
        /// </summary>
        public static bool operator >=( Integer? left, Integer? right )
        {
            return null != left ? left.CompareTo( right ) >= 0 : right == null;
        }

        /// <summary>
        /// The reference check first covers both-null and the shared cached instances; only after
        /// that are the wrapped values compared.
        /// </summary>
        public static bool Equals( Integer? left, Integer? right )
        {
            if (ReferenceEquals( left, right ))
                return true;

            if (null == left || null == right)
                return false;

            return left.Value == right.Value;
        }

        /// <summary>
        /// The Parse overloads delegate to int.Parse, so bad or overflowing input fails there. They
        /// always allocate a new instance rather than using the cache.
        /// </summary>
        public static Integer Parse( string source ) => new Integer( int.Parse( source ) );

        public static Integer Parse( string source, IFormatProvider provider ) => new Integer( int.Parse( source, provider ) );

        public static Integer Parse( string source, System.Globalization.NumberStyles style ) => new Integer( int.Parse( source, style ) );

        public static Integer Parse( string source, System.Globalization.NumberStyles style, IFormatProvider provider ) => new Integer( int.Parse( source, style, provider ) );

        /// <summary>
        /// Success is signalled by the result being non-null. Because the implicit int conversion
        /// is used, parsed values 0 through 9 come from the cache.
        /// </summary>
        public static bool TryParse( string? source, [System.Diagnostics.CodeAnalysis.NotNullWhen( true )] out Integer? result )
        {
            result = null;
            if (int.TryParse( source, out int tmp ))
                result = tmp;

            return null != result;
        }

        public static bool TryParse( string source, System.Globalization.NumberStyles style, IFormatProvider provider, [System.Diagnostics.CodeAnalysis.NotNullWhen( true )] out Integer? result )
        {
            result = null;
            if (int.TryParse( source, style, provider, out int tmp ))
                result = tmp;

            return null != result;
        }

        public override int GetHashCode() => Value.GetHashCode();

        public override string ToString() => Value.ToString();

        /// <summary>
        /// Because of the as-cast, a boxed int or any other type is treated as null and compares
        /// unequal.
        /// </summary>
        public override bool Equals( object? obj ) => Equals( obj as Integer, this );

        public int CompareTo( object? obj ) => CompareTo( obj as Integer );

        /// <summary>
        /// A null other returns 1, so this instance sorts after null.
        /// </summary>
        public int CompareTo( Integer? other )
        {
            return null == other ? 1 : Value.CompareTo( other.Value );
        }

        public string ToString( IFormatProvider provider ) => Value.ToString( provider );

        public TypeCode GetTypeCode() => TypeCode.Int32;

        public bool Equals( Integer? other ) => Equals( other, this );

        public string ToString( string? format, IFormatProvider? formatProvider ) => Value.ToString( format, formatProvider );

        /// <summary>
        /// Writes the single entry that the serialization constructor expects.
        /// </summary>
        public void GetObjectData( SerializationInfo info, StreamingContext context )
        {
            Check.NotNull( info, nameof( info ) );

            info.AddValue( "Value", Value );
        }

        /// <summary>
        /// The IConvertible members ignore the provider and apply Convert to the raw int. Narrowing
        /// conversions overflow on out-of-range values; for example, 300 fails in ToByte and
        /// ToSByte, and ToDateTime rejects an int.
        /// </summary>
        bool IConvertible.ToBoolean( IFormatProvider? provider ) => Convert.ToBoolean( Value );

        char IConvertible.ToChar( IFormatProvider? provider ) => Convert.ToChar( Value );

        sbyte IConvertible.ToSByte( IFormatProvider? provider ) => Convert.ToSByte( Value );

        byte IConvertible.ToByte( IFormatProvider? provider ) => Convert.ToByte( Value );

        short IConvertible.ToInt16( IFormatProvider? provider ) => Convert.ToInt16( Value );

        ushort IConvertible.ToUInt16( IFormatProvider? provider ) => Convert.ToUInt16( Value );

        int IConvertible.ToInt32( IFormatProvider? provider ) => Value;

        uint IConvertible.ToUInt32( IFormatProvider? provider ) => Convert.ToUInt32( Value );

        long IConvertible.ToInt64( IFormatProvider? provider ) => Convert.ToInt64( Value );

        ulong IConvertible.ToUInt64( IFormatProvider? provider ) => Convert.ToUInt64( Value );

        float IConvertible.ToSingle( IFormatProvider? provider ) => Convert.ToSingle( Value );

        double IConvertible.ToDouble( IFormatProvider? provider ) => Convert.ToDouble( Value );

        decimal IConvertible.ToDecimal( IFormatProvider? provider ) => Convert.ToDecimal( Value );

        DateTime IConvertible.ToDateTime( IFormatProvider? provider ) => Convert.ToDateTime( Value );

        /// <summary>
        /// Boxes the int and lets its own IConvertible implementation handle the target type.
        /// </summary>
        object IConvertible.ToType( Type type, IFormatProvider? provider )
        {
            return ((IConvertible) Value).ToType( type, provider );
        }
    }
}
