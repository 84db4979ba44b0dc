#region Using Directives

using System;
using System.Runtime.CompilerServices;

#endregion

namespace Foundation.Common
{
	/// <summary>
	/// Serves time related functionality.
	/// </summary>
	public static partial class Chrono
	{
		/// <summary>
		/// The Unix epoch.
		/// </summary>
		public static readonly DateTime UnixEpoch;

		/// <summary>
		/// Gets the duration since the Unix epoch.
		/// </summary>
		/// <param name="dateTime">The date time.</param>
		/// <returns>The timespan since the epoch.</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static TimeSpan DurationSinceEpoch(this DateTime dateTime)
		{
			// Subtraction ignores DateTimeKind, so a local or unspecified time is measured against
			// the UTC epoch as if it were UTC.
			return dateTime - UnixEpoch;
		}

		/// <summary>
		/// Gets the seconds since the Unix epoch.
		/// </summary>
		/// <param name="dateTime">The date time.</param>
		/// <returns>The duration in seconds since the epoch.</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static long SecondsSinceEpoch(this DateTime dateTime)
		{
			// Floor rounds toward negative infinity, so times before 1970 round down: -0.5 s gives
			// -1, not 0.
			return (long)Math.Floor(dateTime.DurationSinceEpoch().TotalSeconds);
		}

		/// <summary>
		/// Converts date of a <see cref="DateTime" /> to the equivalent Unix time stamp (UTC).
		/// </summary>
		/// <param name="dateTime">The date time.</param>
		/// <returns>The Unix time stamp in seconds as UTC.</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static long ToUnixTimeUtc(DateTime dateTime)
		{
			// No conversion to UTC happens here; the caller must pass a UTC time for a true UTC
			// timestamp.
			return dateTime.SecondsSinceEpoch();
		}

		/// <summary>
		/// Converts a Unix time to UTC.
		/// </summary>
		/// <param name="unixTime">The Unix time.</param>
		/// <returns>The time in UTC.</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static DateTime ToDateTimeUtc(long unixTime)
		{
			// Negative values give dates before 1970; out-of-range values make AddSeconds throw
			// ArgumentOutOfRangeException.
			return UnixEpoch.AddSeconds(unixTime);
		}

		/// <summary>
		/// Gets the whole milliseconds since the Unix epoch.
		/// </summary>
		public static long MillisecondsSinceEpoch(this DateTime dateTime)
		{
			return (long)Math.Floor(dateTime.DurationSinceEpoch().TotalMilliseconds);
		}

		/// <summary>
		/// Converts a <see cref="DateTime" /> to Unix time in milliseconds.
		/// </summary>
		public static long ToUnixTimeMilliseconds(DateTime dateTime)
		{
			return dateTime.MillisecondsSinceEpoch();
		}

		/// <summary>
		/// Converts a <see cref="DateTimeOffset" /> to Unix time in seconds.
		/// </summary>
		public static long ToUnixTimeSeconds(DateTimeOffset value)
		{
			return value.ToUnixTimeSeconds();
		}

		/// <summary>
		/// Converts Unix time in seconds to a <see cref="DateTimeOffset" /> (UTC).
		/// </summary>
		public static DateTimeOffset FromUnixTimeSeconds(long unixTime)
		{
			return DateTimeOffset.FromUnixTimeSeconds(unixTime);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static Chrono()
		{
			// DateTimeKind.Utc marks the results of AddSeconds as UTC too.
			UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		}
	}
}
