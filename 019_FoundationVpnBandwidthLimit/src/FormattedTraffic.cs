/*
 * Pairs a byte count with a short display text and unit, for example 1536 bytes as "1 KB". The
 * text is computed once, when the object is built through Format. Equality, hashing and ordering
 * use only the raw byte count. As a result, two values can print the same text and still differ:
 * 1536 and 1600 bytes both show "1 KB" but are not equal.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;

namespace Foundation.Vpn.BandwidthLimit
{
    [DebuggerDisplay("{" + nameof(Value) + "}{" + nameof(Unit) + "}")]
    internal sealed class FormattedTraffic : IEquatable<FormattedTraffic>, IComparable<FormattedTraffic>, IComparable
    {
        public string Value { get; }
        public string Unit { get; }
        public long Bytes { get; }

        /// <summary>
        /// Comparer&lt;T&gt;.Default calls the IComparable&lt;T&gt; implementation below and puts
        /// null before any instance, so the relational operators accept null operands.
        /// </summary>
        private static readonly IComparer<FormattedTraffic> Comparer = System.Collections.Generic.Comparer<FormattedTraffic>.Default;
        private FormattedTraffic(long bytes)
        {
            Bytes = bytes;
            (Value, Unit) = TrafficValueFormatter.Format(bytes);
        }

        /// <summary>
        /// object.Equals handles shared references and nulls before it calls the Equals override.
        /// </summary>
        public static bool operator == (FormattedTraffic left, FormattedTraffic right) => object.Equals(left, right);
        public static bool operator != (FormattedTraffic left, FormattedTraffic right) => !object.Equals(left, right);
        public static bool operator <  (FormattedTraffic left, FormattedTraffic right) => Comparer.Compare(left, right) <  0;
        public static bool operator >  (FormattedTraffic left, FormattedTraffic right) => Comparer.Compare(left, right) >  0;
        public static bool operator <= (FormattedTraffic left, FormattedTraffic right) => Comparer.Compare(left, right) <= 0;
        public static bool operator >= (FormattedTraffic left, FormattedTraffic right) => Comparer.Compare(left, right) >= 0;

        public static FormattedTraffic Format(long bytes) => new FormattedTraffic(bytes);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{0} {1}", Value, Unit);
        public override bool Equals(object obj) => obj is FormattedTraffic other && Equals(other);
        public override int GetHashCode() => Bytes.GetHashCode();

        public void Deconstruct(out string value, out string unit)
        {
            value = Value;
            unit = Unit;
        }

        /// <summary>
        /// Serves non-generic sorting. Null sorts before this instance, and any other type throws.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (ReferenceEquals(this, obj))
                return 0;

            if (obj is null)
                return 1;

            if (obj is FormattedTraffic other)
                return CompareTo(other);

            throw new ArgumentException($"Object must be of type {nameof(FormattedTraffic)}");
        }

        public int CompareTo(FormattedTraffic other)
        {
            if (ReferenceEquals(this, other))
                return 0;
            
            if (other is null)
                return 1;
            
            return Bytes.CompareTo(other.Bytes);
        }
        
        public bool Equals(FormattedTraffic other)
        {
            if (ReferenceEquals(this, other))
                return true;
            
            if (other is null)
                return false;
            
            return Bytes == other.Bytes;
        }
    }
    
    internal static class TrafficValueFormatter
    {
        private static readonly string[] SizeSuffixes = { "B", "KB", "MB", "GB", "TB", "PB" };
        
        /// <summary>
        /// Returns the number text and the unit separately, so callers can style them apart.
        /// </summary>
        public static (string, string) Format(long bytes)
        {
            // Get absolute value
            var sign = Math.Sign(bytes);
            // Multiplying by the sign makes the count non-negative. Zero has sign 0 and stays 0,
            // which formats as "0" "B".
            bytes *= sign;

            double value = bytes;
            int i = 0;
            // Each pass keeps the fractional quotient in value and moves to the next unit,
            // stopping once the whole quotient drops below 1024. For 1610612736 bytes, three
            // passes give value 1.5 with i = 3, which is GB.
            for ( ; bytes >= 1024 && i < SizeSuffixes.Length; bytes /= 1024, i++)
                value = bytes / 1024.0;
            
            // Normally rounded to 2 decimals but in case of Bytes, KB, MB it's rounded down to nearest integer
            if (i <= 2)
                value = Math.Floor(value);
            
            // The "0.##" format drops trailing zeros and the sign is put back, so -1610612736
            // bytes gives "-1.5" "GB".
            return ((sign * value).ToString("0.##", CultureInfo.InvariantCulture), SizeSuffixes[i]);
        }
    }
}
