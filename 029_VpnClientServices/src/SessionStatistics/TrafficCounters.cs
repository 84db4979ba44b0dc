namespace Velbelor.Windows.Services.SessionStatistics
{
	using System;
	using System.Globalization;
	using System.Runtime.Serialization;
	using Foundation.Vpn;
	using Foundation.Vpn.Common;
	using Annotations = Foundation.Annotations;

	/// <summary>
	/// Describes a bidirectional traffic counter.
	/// </summary>
	[DataContract]
	public struct TrafficCounters : IEquatable<TrafficCounters>
	{
		/// <summary>
		/// A zero/null <see cref="TrafficCounters"/>.
		/// </summary>
		public static readonly TrafficCounters Zero = new TrafficCounters(0, 0);

		/// <summary>
		/// Initializes this instance.
		/// </summary>
		/// <param name="rx">The number of bytes received.</param>
		/// <param name="tx">The number of bytes transmitted.</param>
		internal TrafficCounters(long rx, long tx)
		{
			// Both counters must be non-negative; the check is applied to the given value.
			Rx = Annotations.Check.InRange(ref rx, "rx", 0, long.MaxValue);
			Tx = Annotations.Check.InRange(ref tx, "tx", 0, long.MaxValue);
		}

		/// <summary>
		/// Gets the number of bytes received.
		/// </summary>
		[DataMember(Name = nameof(Rx), IsRequired = true)]
		public long Rx { get; set; }

		/// <summary>
		/// Gets the number of bytes transmitted.
		/// </summary>
		[DataMember(Name = nameof(Tx), IsRequired = true)]
		public long Tx { get; set; }

		/// <summary>
		/// Casts <see cref="VpnConnectionCounters"/> to <see cref="TrafficCounters"/>.
		/// </summary>
		/// <param name="counters">The value to cast.</param>
		public static implicit operator TrafficCounters(VpnConnectionCounters counters)
		{
			return new TrafficCounters(counters.ReceivedBytes, counters.TransmittedBytes);
		}

		/// <summary>
		/// Indicates whether the specified <see cref="TrafficCounters"/>s are equal.
		/// </summary>
		/// <param name="left">The first instance.</param>
		/// <param name="right">The second instance.</param>
		public static bool operator ==(TrafficCounters left, TrafficCounters right)
		{
			return left.Equals(right);
		}

		/// <summary>
		/// Indicates whether the specified <see cref="TrafficCounters"/> instances are not equal.
		/// </summary>
		/// <param name="left">The first instance.</param>
		/// <param name="right">The second instance.</param>
		public static bool operator !=(TrafficCounters left, TrafficCounters right)
		{
			return !left.Equals(right);
		}

		/// <summary>
		/// Adds two <see cref="TrafficCounters"/> instances.
		/// </summary>
		/// <param name="left">The first instance.</param>
		/// <param name="right">The second instance.</param>
		public static TrafficCounters operator +(TrafficCounters left, TrafficCounters right)
		{
			// Unchecked arithmetic, so a sum above long.MaxValue wraps to a negative number that
			// the range check then rejects.
			return new TrafficCounters(left.Rx + right.Rx, left.Tx + right.Tx);
		}

		/// <summary>
		/// Subtracts two <see cref="TrafficCounters"/> instances.
		/// </summary>
		/// <param name="left">The first instance.</param>
		/// <param name="right">The second instance.</param>
		public static TrafficCounters operator -(TrafficCounters left, TrafficCounters right)
		{
			// Clamps at zero rather than going negative; for example Rx 5 minus Rx 8 gives 0, not
			// -3.
			return new TrafficCounters(Math.Max(left.Rx - right.Rx, 0), Math.Max(left.Tx - right.Tx, 0));
		}

		/// <summary>
		/// Adds two <see cref="TrafficCounters"/> instances.
		/// </summary>
		/// <param name="left">The first instance.</param>
		/// <param name="right">The second instance.</param>
		public static TrafficCounters Add(TrafficCounters left, TrafficCounters right)
		{
			return left + right;
		}

		/// <summary>
		/// Subtracts two <see cref="TrafficCounters"/> instances.
		/// </summary>
		/// <param name="left">The first instance.</param>
		/// <param name="right">The second instance.</param>
		public static TrafficCounters Subtract(TrafficCounters left, TrafficCounters right)
		{
			return left - right;
		}

		/// <summary>
		/// Creates a <see cref="TrafficCounters"/> from a <see cref="VpnConnectionCounters"/>.
		/// </summary>
		/// <param name="counters">The counters to convert.</param>
		public static TrafficCounters FromVpnConnectionCounters(VpnConnectionCounters counters)
		{
			return counters;
		}

		/// <summary>
		/// Indicates whether the specified <see cref="TrafficCounters"/> is equal to this instance.
		/// </summary>
		/// <param name="other">The instance to compare this one to.</param>
		public bool Equals(TrafficCounters other)
		{
			return Rx == other.Rx && Tx == other.Tx;
		}

		/// <summary>
		/// Indicates whether the specified <see cref="object"/> is equal to this instance.
		/// </summary>
		/// <param name="obj">The object to compare this one to.</param>
		public override bool Equals(object obj)
		{
			return obj is TrafficCounters && Equals((TrafficCounters) obj);
		}

		/// <summary>
		/// Gets a hash code based on the objects properties.
		/// </summary>
		public override int GetHashCode()
		{
			unchecked
			{
				return (Rx.GetHashCode() * 397) ^ Tx.GetHashCode();
			}
		}

		/// <summary>
		/// Returns the sum of <see cref="Rx"/> and <see cref="Tx"/>.
		/// </summary>
		public long Total()
		{
			// Can overflow if Rx and Tx are both close to long.MaxValue.
			return Rx + Tx;
		}

		/// <summary>
		/// Returns a string representation of this instance.
		/// </summary>
		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "{0} = {1}, {2} = {3}", nameof(Rx), Rx, nameof(Tx), Tx);
		}
	}
}
