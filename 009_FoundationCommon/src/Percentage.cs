/*
 * Immutable percentage stored as a fraction from 0 to 1, with Value giving the same quantity on a
 * 0 to 100 scale. The factories and arithmetic operators pass the fraction through the private
 * constructor's range check. Equality allows a small tolerance, while ordering compares exactly.
 */
using Foundation.Annotations;
using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace Foundation.Common
{
    [Serializable]
    public readonly struct Percentage : IEquatable<Percentage>, ISerializable
    {
        [NotNull]
        public static readonly Percentage Zero = new Percentage(0);
        [NotNull]
        public static readonly Percentage Completed = new Percentage(1);

        private readonly double normalized;

        private Percentage(double normalized)
        {
            // Check.InRange receives the value by reference with bounds 0 and 1.
            Check.InRange(ref normalized, 0, 1, nameof(normalized));
            this.normalized = normalized;
        }

        private Percentage(SerializationInfo serializationInfo, StreamingContext streamingContext)
        {
            normalized = serializationInfo.GetSingle(nameof(normalized));
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "double",
            Justification = "Because it is named value, but not type")]
        public double Normalized => normalized;

        public double Value => Normalized * 100;

        public static bool operator ==(Percentage left, Percentage right) => left.Equals(right);
        public static bool operator !=(Percentage left, Percentage right) => !left.Equals(right);

        public static Percentage operator +(Percentage left, Percentage right)
        {
            double value = left.Normalized + right.Normalized;
            value = Math.Max(0, Math.Min(value, 100));
            return new Percentage(value);
        }

        public static Percentage operator -(Percentage left, Percentage right)
        {
            double value = left.Normalized - right.Normalized;
            // Math.Max turns a negative difference into 0 before the range check, e.g. 0.2 - 0.5
            // gives -0.3, which becomes 0.
            value = Math.Max(0, Math.Min(value, 100));
            return new Percentage(value);
        }

        public static bool operator >(Percentage left, Percentage right) => left.Normalized > right.Normalized;

        public static bool operator <(Percentage left, Percentage right) => left.Normalized < right.Normalized;

        [NotNull]
        public static Percentage FromNormalized(double normalized)
        {
            // The cast to float drops precision, so a normalized 0.1 is stored as the nearest
            // single-precision value.
            return new Percentage((float)normalized);
        }

        [NotNull]
        public static Percentage FromPercents(double percents)
        {
            // Percents are divided by 100, e.g. 45 becomes 0.45.
            return new Percentage(percents / 100);
        }

        public bool Equals(Percentage other)
        {
            // The tolerance of 0.0001 on the fraction is 0.01 on the percent scale, so 50.005 and
            // 50.0 compare equal.
            return Math.Abs(Normalized - other.Normalized) < 0.0001;
        }

        public override bool Equals(object obj)
        {
            return obj is Percentage other && Equals(other);
        }

        public override int GetHashCode()
        {
            return Normalized.GetHashCode();
        }

        public override string ToString()
        {
            // Formats the 0 to 100 value with one decimal in the current culture, e.g. a fraction
            // of 0.125 prints as 12.5 under en-US.
            return Value.ToString("N1", CultureInfo.CurrentCulture);
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(nameof(normalized), Normalized);
        }
    }
}
