using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using Foundation.Annotations;

namespace Foundation.Common;

/// <summary>
/// Provides a value wrapper for <see cref="System.TimeSpan">time duration</see> properties.
/// </summary>
/// <seealso cref="System.TimeSpan"/>
/// <seealso cref="ISerializable"/>
[PublicAPI, StructLayout(LayoutKind.Auto)]
[Serializable]
[DebuggerDisplay("{" + nameof(Value) + "}")]
public sealed class TimeDuration : IComparable, IComparable<TimeDuration>, IEquatable<TimeDuration>, IFormattable, ISerializable
{
    /// <summary>
    /// Represents the zero <see cref="TimeDuration">duration</see>.
    /// </summary>
    /// <seealso cref="TimeDuration.MinValue"/>
    /// <seealso cref="TimeDuration.MaxValue"/>
    /// <seealso cref="TimeSpan.Zero"/>
    public static readonly TimeDuration Zero = (TimeDuration)TimeSpan.Zero;

    /// <summary>
    /// Represents the minimum <see cref="TimeDuration">duration</see> value.
    /// </summary>
    /// <remarks><para>Specifies the smallest possible value of a <see cref="TimeDuration"/>.</para></remarks>
    /// <seealso cref="TimeDuration.Zero"/>
    /// <seealso cref="TimeDuration.MaxValue"/>
    /// <seealso cref="TimeSpan.MinValue"/>
    public static readonly TimeDuration MinValue = (TimeDuration) TimeSpan.MinValue;

    /// <summary>
    /// Represents the maximum <see cref="TimeDuration">duration</see> value.
    /// </summary>
    /// <remarks><para>Specifies the largest possible value of a <see cref="TimeDuration"/>.</para></remarks>
    /// <seealso cref="TimeDuration.MinValue"/>
    /// <seealso cref="TimeDuration.Zero"/>
    /// <seealso cref="TimeSpan.MaxValue"/>
    public static readonly TimeDuration MaxValue = (TimeDuration)TimeSpan.MaxValue;

    /// <summary>
    /// The parameterless constructor leaves this at TimeSpan.Zero.
    /// </summary>
    private readonly TimeSpan _value;

    public TimeDuration()
    {
    }

    public TimeDuration(TimeSpan value)
    {
        _value = value;
    }

    /// <summary>
    /// Reads the tick count written by GetObjectData under the same key.
    /// </summary>
    private TimeDuration(SerializationInfo info, StreamingContext context)
    {
        long ticks = info.GetInt64(nameof(Value));
        _value = TimeSpan.FromTicks(ticks);
    }

    private TimeSpan Value => _value;

    ///<summary>Converts the value of this instance to its equivalent string representation using the specified
    /// <paramref name="format"/>.</summary>
    /// <returns>The string representation of the value of this instance.</returns>
    /// <param name="format">A format string. -or- <see langword="null"/>.</param>
    /// <seealso cref="TimeSpan.ToString(string)"/>
    public string ToString(string? format) => Value.ToString(format);

    /// <summary>Gets the string representation of the value of this instance,
    /// using the specified <paramref name="format"/> and
    /// <paramref name="formatProvider"/>.</summary>
    /// <returns>The string representation of the value of this instance.</returns>
    /// <param name="format">A format string. -or- <see langword="null"/>.</param>
    /// <param name="formatProvider">An object that supplies culture-specific formatting information.</param>
    /// <seealso cref="TimeSpan.ToString(string,IFormatProvider)"/>
    public string ToString(string? format, IFormatProvider? formatProvider) => Value.ToString(format, formatProvider);


    /// <summary>
    /// Converting a null instance throws instead of yielding a default span.
    /// </summary>
    public static implicit operator TimeSpan(TimeDuration source) => Check.NotNull(source, nameof(source)).Value;
    public static implicit operator TimeDuration(TimeSpan source) => new TimeDuration(source);

    public static bool operator ==(TimeDuration left, TimeDuration right) => Equals(left, right);
    public static bool operator !=(TimeDuration left, TimeDuration right) => !Equals(left, right);
    /// <summary>
    /// Null sorts below any instance: null &lt; x is true for non-null x, and null &lt; null is
    /// false.
    /// </summary>
    public static bool operator <(TimeDuration left, TimeDuration right) => left is not null ? left.CompareTo(right) < 0 : right is not null;
    /// <summary>
    /// Null is less than or equal to everything, including another null.
    /// </summary>
    public static bool operator <=(TimeDuration left, TimeDuration right) => left is null || left.CompareTo(right) <= 0;
    /// <summary>
    /// Derived from &lt;= so null ordering stays consistent: null &gt; x is always false.
    /// </summary>
    public static bool operator >(TimeDuration left, TimeDuration right) => !(left <= right);
    /// <summary>
    /// Derived from &lt;, so x &gt;= null is true and null &gt;= null is true.
    /// </summary>
    public static bool operator >=(TimeDuration left, TimeDuration right) => !(left < right);

    ///<summary>Indicates whether two instances of <see cref="TimeDuration"/> are equal.</summary>
    ///<returns><see langword="true"/> if <paramref name="left"/> and <paramref name="right"/> are equal; otherwise, <see langword="false"/>.
    ///</returns>
    public static bool Equals(TimeDuration? left, TimeDuration? right)
    {
        // Also covers two nulls, which count as equal.
        if (ReferenceEquals(left, right))
        {
            return true;
        }

        if (left is null || right is null)
        {
            return false;
        }

        // Compares ticks, so 90 minutes equals 1 hour 30 minutes.
        return left.Value == right.Value;
    }

    ///<summary>Converts the string representation of a time interval to its <see cref="TimeDuration"/> equivalent.</summary>
    /// <returns>A <see cref="TimeDuration"/> that represents the <paramref name="source"/> string.</returns>
    /// <param name="source">A string that specifies a time interval. -or- <see langword="null"/>.</param>
    /// <seealso cref="TimeSpan.Parse(string)"/>
    public static TimeDuration Parse(string source) => new TimeDuration(TimeSpan.Parse(source));

    /// <summary>Converts the string representation of a time interval to its <see cref="TimeDuration"/> equivalent
    /// using the specified culture-specific format information
    /// <paramref name="provider"/>.</summary>
    /// <returns>A <see cref="TimeDuration"/> object that represents the <paramref name="source"/> string.</returns>
    /// <param name="source">A string that specifies a time interval.-or-<see langword="null"/>. </param>
    /// <param name="provider">An <see cref="IFormatProvider"/> that supplies culture-specific formatting information.</param>
    /// <seealso cref="TimeSpan.Parse(string,IFormatProvider)"/>
    public static TimeDuration Parse(string source, IFormatProvider? provider) => new TimeDuration(TimeSpan.Parse(source, provider));

    /// <summary>Converts the specified string representation of a time intervals to its <see cref="TimeDuration"/>
    /// equivalent using the specified culture-specific format information and
    /// <paramref name="format"/> and <paramref name="provider"/>.</summary>
    /// <returns>A <see cref="TimeDuration"/> object that represents the <paramref name="source"/> string.</returns>
    /// <param name="source">A string that specifies a time interval.-or-<see langword="null"/>. </param>
    /// <param name="format">A string that specifies the required format of the <paramref name="source"/> string.</param>
    /// <param name="provider">An <see cref="IFormatProvider"/> that supplies culture-specific formatting information.</param>
    /// <seealso cref="TimeSpan.ParseExact(string,string,IFormatProvider)"/>
    public static TimeDuration ParseExact(string source, string format, IFormatProvider? provider) => new TimeDuration(TimeSpan.ParseExact(source, format, provider));

    /// <summary>Converts the specified string representation of a time intervals to its <see cref="TimeDuration"/>
    /// equivalent using the specified culture-specific format information and formatting style.</summary>
    /// <returns>A <see cref="TimeDuration"/> object that represents the <paramref name="source"/> string.</returns>
    /// <param name="source">A string that specifies a time interval.-or-<see langword="null"/>. </param>
    /// <param name="format">A string that specifies the required format of the <paramref name="source"/> string.</param>
    /// <param name="provider">An <see cref="IFormatProvider"/> that supplies culture-specific formatting information.</param>
    /// <param name="style">A <see cref="System.Globalization.TimeSpanStyles"/> value that defines the style permitted
    /// in <paramref name="source"/> string.</param>
    public static TimeDuration ParseExact(string source, string format, IFormatProvider? provider, System.Globalization.TimeSpanStyles style) => new TimeDuration(TimeSpan.ParseExact(source, format, provider, style));

    /// <summary>Converts the specified string representation of a time intervals to its <see cref="TimeDuration"/>
    /// equivalent using the specified culture-specific format information,
    /// <paramref name="formats"/> and <paramref name="style"/>.</summary>
    /// <returns>A <see cref="TimeDuration"/> object that represents the <paramref name="source"/> string.</returns>
    /// <param name="source">A string that specifies a time interval.-or-<see langword="null"/>. </param>
    /// <param name="formats">A <see cref="string"/> array of elements that define acceptable formats of
    /// <paramref name="source"/> string.</param>
    /// <param name="provider">An <see cref="IFormatProvider"/> that supplies culture-specific formatting information.</param>
    /// <param name="style">A <see cref="System.Globalization.TimeSpanStyles"/> value that defines the style permitted
    /// in <paramref name="source"/> string.</param>
    public static TimeDuration ParseExact(string source, string[] formats, IFormatProvider? provider, System.Globalization.TimeSpanStyles style) => new TimeDuration(TimeSpan.ParseExact(source, formats, provider, style));

    /// <summary>Converts the specified string representation of a time intervals to its <see cref="TimeDuration"/>
    /// equivalent.</summary>
    /// <returns><see langword="true"/> if the <paramref name="source"/> parameter was converted successfully;
    /// otherwise, <see langword="false"/>.</returns>
    /// <param name="source">A string that specifies a time interval.-or-<see langword="null"/>. </param>
    /// <param name="result">A <see cref="TimeDuration"/> object that represents the <paramref name="source"/>
    /// string.</param>
    /// <seealso cref="TimeSpan.TryParse(string,out TimeSpan)"/>
    public static bool TryParse(string source, [System.Diagnostics.CodeAnalysis.NotNullWhenAttribute(true)] out TimeDuration? result)
    {
        // Result stays null on failure so the return value can be derived from it.
        result = null;
        if (TimeSpan.TryParse(source, out var td))
        {
            result = (TimeDuration) td;
        }

        // A successful parse always sets a non-null instance, so this matches the TimeSpan result.
        return result is not null;
    }

    ///<summary>Converts the specified string representation of a time intervals to its <see cref="TimeDuration"/>
    /// equivalent using the specified culture-specific format information.</summary>
    /// <returns><see langword="true"/> if the <paramref name="source"/> parameter was converted successfully;
    /// otherwise, <see langword="false"/>.</returns>
    /// <param name="source">A string that specifies a time interval.-or-<see langword="null"/>. </param>
    /// <param name="provider">An <see cref="IFormatProvider"/> that supplies culture-specific formatting information.</param>
    /// <param name="result">A <see cref="TimeDuration"/> object that represents the <paramref name="source"/>
    /// string.</param>
    /// <seealso cref="TimeSpan.TryParse(string,IFormatProvider,out TimeSpan)" />
    public static bool TryParse(string source, IFormatProvider? provider, [System.Diagnostics.CodeAnalysis.NotNullWhenAttribute(true)] out TimeDuration? result)
    {
        result = null;
        if (TimeSpan.TryParse(source, provider, out var temp))
        {
            result = (TimeDuration) temp;
        }
        return result is not null;
    }

    ///<summary>Converts the specified string representation of a time intervals to its <see cref="TimeDuration"/>
    /// equivalent using the specified format and culture-specific format information.</summary>
    /// <returns><see langword="true"/> if the <paramref name="source"/> parameter was converted successfully;
    /// otherwise, <see langword="false"/>.</returns>
    /// <param name="source">A string that specifies a time interval.-or-<see langword="null"/>. </param>
    /// <param name="format">A string that specifies the required format of the <paramref name="source"/> string.</param>
    /// <param name="provider">An <see cref="IFormatProvider"/> that supplies culture-specific formatting information.</param>
    /// <param name="result">A <see cref="TimeDuration"/> object that represents the <paramref name="source"/>
    /// string.</param>
    /// <seealso cref="TimeSpan.TryParseExact(string,string,IFormatProvider,out TimeSpan)" />
    public static bool TryParseExact(string source, string format, IFormatProvider? provider, [System.Diagnostics.CodeAnalysis.NotNullWhenAttribute(true)] out TimeDuration? result)
    {
        result = null;
        if (TimeSpan.TryParseExact(source, format, provider, out var temp))
        {
            result = (TimeDuration) temp;
        }
        return result is not null;
    }

    /// <summary>Converts the specified string representation of a time intervals to its <see cref="TimeDuration"/>
    /// equivalent using the specified formats and culture-specific format information.</summary>
    /// <returns><see langword="true"/> if the <paramref name="source"/> parameter was converted successfully;
    /// otherwise, <see langword="false"/>.</returns>
    /// <param name="source">A string that specifies a time interval.-or-<see langword="null"/>. </param>
    /// <param name="formats">A <see cref="string"/> array of elements that define acceptable formats of
    /// <paramref name="source"/> string.</param>
    /// <param name="provider">An <see cref="IFormatProvider"/> that supplies culture-specific formatting information.</param>
    /// <param name="result">A <see cref="TimeDuration"/> object that represents the <paramref name="source"/>
    /// string.</param>
    /// <seealso cref="TimeSpan.TryParseExact(string,string[],IFormatProvider,out TimeSpan)" />
    public static bool TryParseExact(string source, string[] formats, IFormatProvider? provider, [System.Diagnostics.CodeAnalysis.NotNullWhenAttribute(true)] out TimeDuration? result)
    {
        result = null;
        if (TimeSpan.TryParseExact(source, formats, provider, out var temp))
        {
            result = (TimeDuration) temp;
        }

        return result is not null;
    }

    /// <summary>Converts the specified string representation of a time intervals to its <see cref="TimeDuration"/>
    /// equivalent using the specified culture-specific format information and formatting style.</summary>
    /// <returns><see langword="true"/> if the <paramref name="source"/> parameter was converted successfully;
    /// otherwise, <see langword="false"/>.</returns>
    /// <param name="source">A string that specifies a time interval.-or-<see langword="null"/>. </param>
    /// <param name="format">A string that specifies the required format of the <paramref name="source"/> string.</param>
    /// <param name="provider">An <see cref="IFormatProvider"/> that supplies culture-specific formatting information.</param>
    /// <param name="style">A <see cref="System.Globalization.TimeSpanStyles"/> value that defines the style permitted in
    /// <paramref name="source"/> string.</param>
    /// <param name="result">A <see cref="TimeDuration"/> object that represents the <paramref name="source"/>
    /// string.</param>
    public static bool TryParseExact(string source, string format, IFormatProvider? provider, System.Globalization.TimeSpanStyles style, [System.Diagnostics.CodeAnalysis.NotNullWhenAttribute(true)] out TimeDuration? result)
    {
        result = null;
        if (TimeSpan.TryParseExact(source, format, provider, style, out var temp))
        {
            result = (TimeDuration) temp;
        }

        return result is not null;
    }

    ///<summary>Converts the specified string representation of a time intervals to its <see cref="TimeDuration"/>
    /// equivalent using the specified culture-specific format information and formatting style.</summary>
    /// <returns><see langword="true"/> if the <paramref name="source"/> parameter was converted successfully;
    /// otherwise, <see langword="false"/>.</returns>
    /// <param name="source">A string that specifies a time interval.-or-<see langword="null"/>. </param>
    /// <param name="formats">A <see cref="string"/> array of elements that define acceptable formats of
    /// <paramref name="source"/> string.</param>
    /// <param name="provider">An <see cref="IFormatProvider"/> that supplies culture-specific formatting information.</param>
    /// <param name="style">A <see cref="System.Globalization.TimeSpanStyles"/> value that defines the style permitted in
    /// <paramref name="source"/> string.</param>
    /// <param name="result">A <see cref="TimeDuration"/> object that represents the <paramref name="source"/>
    /// string.</param>
    public static bool TryParseExact(string source, string[] formats, IFormatProvider? provider, System.Globalization.TimeSpanStyles style, [System.Diagnostics.CodeAnalysis.NotNullWhenAttribute(true)] out TimeDuration? result)
    {
        result = null;
        if (TimeSpan.TryParseExact(source, formats, provider, style, out var temp))
        {
            result = (TimeDuration) temp;
        }

        return result is not null;
    }

    public override string ToString() => Value.ToString();

    /// <summary>
    /// Hashes the span alone, matching Equals which compares only the value.
    /// </summary>
    public override int GetHashCode() => Value.GetHashCode();

    /// <summary>
    /// Any non-TimeDuration object, including a boxed TimeSpan, becomes null here and compares
    /// unequal.
    /// </summary>
    public override bool Equals(object obj) => Equals(obj as TimeDuration, this);

    /// <summary>
    /// A non-TimeDuration object becomes null and so compares as less than this instance.
    /// </summary>
    public int CompareTo(object obj) => CompareTo(obj as TimeDuration);

    /// <summary>
    /// Any instance is greater than null, in line with the operators above.
    /// </summary>
    public int CompareTo(TimeDuration other) => other is null ? 1 : Value.CompareTo(other.Value);

    public bool Equals(TimeDuration other) => Equals(other, this);

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        Check.NotNull(info, nameof(info));
        // Stored as ticks so the value round-trips exactly, with no loss from formatting.
        info.AddValue(nameof(Value), Value.Ticks);
    }
}  
