using System;
using Foundation.Annotations;

namespace Foundation.Common
{
    /// <summary>
    /// Обертка поверх <see cref="Guid "/> для исключения равенства GUID по ссылке.
    /// </summary>
    [Serializable]
    [System.Diagnostics.DebuggerDisplay( "{Value}" )]
    public sealed class GuidObject : IComparable, IComparable<GuidObject>, IEquatable<GuidObject>, IFormattable
    {
        /// <summary>
        /// Empty GUID.
        /// </summary>
        public static readonly GuidObject Empty = new GuidObject();

        private readonly Guid _value;

        private GuidObject()
        {
            // Empty
        }

        private GuidObject( Guid value )
        {
            _value = value;
        }

        private Guid Value => _value;

        public static implicit operator Guid( GuidObject source )
        {
            // Converting a null GuidObject to Guid throws instead of returning Guid.Empty.
            return Check.NotNull( source, nameof( source ) ).Value;
        }

        /// <summary>
        /// Each conversion allocates a new wrapper. Compare with ==, which compares values, not
        /// references.
        /// </summary>
        public static implicit operator GuidObject?( Guid source )
        {
            return new GuidObject( source );
        }

        public static bool operator ==( GuidObject? left, GuidObject? right ) => Equals( left, right );

        public static bool operator !=( GuidObject? left, GuidObject? right ) => !(left == right);

        public static bool operator <( GuidObject? left, GuidObject? right )
        {
            // Null sorts before any non-null value, so null < x is true and null < null is false.
            return null != left ? left.CompareTo( right ) < 0 : right != null;
        }

        public static bool operator >( GuidObject? left, GuidObject? right )
        {
            return null != left && left.CompareTo( right ) > 0;
        }

        public static bool operator <=( GuidObject? left, GuidObject? right )
        {
            // A null left side is always <= any right side, including null.
            return null == left || !(left.CompareTo( right ) > 0);
        }

        public static bool operator >=( GuidObject? left, GuidObject? right )
        {
            return null == left ? null == right : !(left.CompareTo( right ) < 0);
        }

        public static bool Equals( GuidObject? left, GuidObject? right )
        {
            // The reference check covers two nulls and the same instance without touching Value.
            if (ReferenceEquals( left, right ))
                return true;

            if (null == left || null == right)
                return false;

            return left.Value == right.Value;
        }

        /// <summary>См. <see cref="Object"/>.</summary>
        public override string ToString()
        {
            return Value.ToString();
        }

        /// <summary>См. <see cref="Object"/>.</summary>
        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }

        /// <summary>См. <see cref="Object"/>.</summary>
        public override bool Equals( object? obj )
        {
            // The arguments are passed as (other, this). Because the static Equals is symmetric,
            // the order does not change the result.
            return Equals( obj as GuidObject, this );
        }

        /// <summary>
        /// См. <see cref="IConvertible.GetTypeCode"/>.
        /// </summary>
        public TypeCode GetTypeCode()
        {
            return Type.GetTypeCode( Value.GetType() );
        }

        /// <summary>См. <see cref="IComparable.CompareTo"/>.</summary>
        public int CompareTo( object? obj ) => CompareTo( obj as GuidObject );

        /// <summary>
        /// Сравнивает текущий объект <see cref="Guid"/> с другим объектов того же типа.
        /// </summary>
        /// <param name="other">Объект для сравнения.</param>
        /// <returns>Беззнаковое целое число, которое указывает на то, является текущий объект меньшим, равным или большим, чем <paramref name="other"/> объект.
        /// Меньше нуля: текущий объект будет предшествовать <paramref name="other"/> объекту в порядке сортировки.
        /// Ноль: текущий объекст равен <paramref name="other"/> объекту в порядке сортирвки.
        /// Больше нуля: Текущий объект следует за <paramref name="other"/> объектом в порядке сортировки.</returns>
        public int CompareTo( GuidObject? other )
        {
            // Any instance sorts after null, in line with the < and > operators.
            return null == other ? 1 : Value.CompareTo( other.Value );
        }

        /// <summary>
        /// См. <see cref="IEquatable.Equals"/>.
        /// </summary>
        public bool Equals( GuidObject? other ) => Equals( other, this );

        /// <summary>
        /// См. <see cref="IFormattable.ToString"/>.
        /// </summary>
        public string ToString( string? format, IFormatProvider? formatProvider ) => Value.ToString( format, formatProvider );
    }
}
