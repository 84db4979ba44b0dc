using System;
using System.Runtime.CompilerServices;

namespace Foundation.Common
{
    /// <summary>
    /// Географические координаты.
    /// </summary>
    public readonly struct GeoCoordinate : IEquatable<GeoCoordinate>
    {
        /// <summary>
        /// The fields are readonly and the struct is a readonly struct, so a coordinate never
        /// changes after it is built. No range check is applied to latitude or longitude.
        /// </summary>
        private readonly double _latitude;
        private readonly double _longitude;

        /// <summary>
        /// Инициализирует новый экземпляр структуры <see cref="GeoCoordinate"/>.
        /// </summary>
        /// <param name="lat">Широта.</param>
        /// <param name="lon">Долгота.</param>
        public GeoCoordinate( double lat, double lon )
        {
            _latitude = lat;
            _longitude = lon;
        }

        /// <summary>
        /// Пустые географические координаты (Широта=NaN, Долгота=NaN).
        /// </summary>
        public static GeoCoordinate Empty => new GeoCoordinate( Double.NaN, Double.NaN );

        /// <summary>
        /// Определяет, являются ли географические координаты пустыми.
        /// </summary>
        /// <returns>
        ///   <b>true</b>, если географические координаты пусты, в противном случае - <b>false</b>.
        /// </returns>
        public bool IsEmpty => this == Empty;

        /// <summary>
        /// Широта.
        /// </summary>
        public double Latitude
        {
            get { return _latitude; }
        }

        /// <summary>
        /// Долгота.
        /// </summary>
        public double Longitude
        {
            get { return _longitude; }
        }

        /// <summary>
        /// Оператор равенства географических координат.
        /// </summary>
        /// <param name="left">Географические координаты в левой части.</param>
        /// <param name="right">Географические координаты в правой части.</param>
        /// <returns>
        ///   <b>true</b>, если левая и правая часть равны, в противном случае - <b>false</b>.
        /// </returns>
        public static bool operator ==( GeoCoordinate left, GeoCoordinate right )
        {
            // Object.Equals boxes both values and ends up calling Equals(object). NaN handling is
            // the same as in Equals(GeoCoordinate).
            return Object.Equals( left, right );
        }

        /// <summary>
        /// Оператор неравенства географических координат.
        /// </summary>
        /// <param name="left">Географические координаты в левой части.</param>
        /// <param name="right">Географические координаты в правой части.</param>
        /// <returns>
        ///   <b>true</b>, если левая и правая часть не равны, в противном случае - <b>false</b>.
        /// </returns>
        public static bool operator !=( GeoCoordinate left, GeoCoordinate right )
        {
            return !(left == right);
        }

        /// <summary>
        /// См. <see cref="M:System.IEquatable&lt;Foundation.Common.GeoCoordinate&gt;.Equals"/>.
        /// </summary>
        public bool Equals( GeoCoordinate other )
        {
            // Double.Equals is used instead of ==, so NaN matches NaN. Note that 0.0 and -0.0 are
            // equal here too.
            return Latitude.Equals( other.Latitude ) && Longitude.Equals( other.Longitude );
        }

        /// <summary>
        /// См. <see cref="M:System.ValueType.Equals"/>.
        /// </summary>
        public override bool Equals( object? obj )
        {
            return obj is GeoCoordinate coordinate && Equals( coordinate );
        }

        /// <summary>
        /// См. <see cref="M:System.ValueType.GetHashCode"/>.
        /// </summary>
        public override int GetHashCode()
        {
            // Multiplication binds tighter than XOR, so this is (latHash * 397) ^ lonHash.
            // Swapping latitude and longitude usually gives a different hash.
            return Latitude.GetHashCode() * 397 ^ Longitude.GetHashCode();
        }
    }
}
