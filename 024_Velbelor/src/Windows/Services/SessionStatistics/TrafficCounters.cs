/*
 * A serializable value type that holds two byte counts, Rx and Tx, which can be built from
 * VpnConnectionCounters, added, subtracted and compared. Every value goes through the constructor,
 * which passes it to Clamp with the bounds 0 and long.MaxValue, and each arithmetic operator
 * builds its result through that constructor.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;

using Foundation.Vpn;
using Foundation.Vpn.Common;

namespace Velbelor.Windows.Services.SessionStatistics
{
    [DataContract]
    public struct TrafficCounters : IEquatable<TrafficCounters>
    {
        /// <summary>
        /// Both counts are zero, so this equals default(TrafficCounters).
        /// </summary>
        public static readonly TrafficCounters Zero = new TrafficCounters(0L, 0L);

        [DataMember(Name = "Rx", IsRequired = true)]
        public long Rx { get; set; }

        [DataMember(Name = "Tx", IsRequired = true)]
        public long Tx { get; set; }

        internal TrafficCounters(long rx, long tx)
        {
            Rx = rx.Clamp(nameof(rx), 0, long.MaxValue);
            Tx = tx.Clamp(nameof(tx), 0, long.MaxValue);
        }

        /// <summary>
        /// Maps ReceivedBytes to Rx and TransmittedBytes to Tx; FromVpnConnectionCounters relies on
        /// this conversion.
        /// </summary>
        public static implicit operator TrafficCounters(VpnConnectionCounters counters)
        {
            return new TrafficCounters(counters.ReceivedBytes, counters.TransmittedBytes);
        }

        public static bool operator ==(TrafficCounters left, TrafficCounters right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(TrafficCounters left, TrafficCounters right)
        {
            return !left.Equals(right);
        }
   
        public static TrafficCounters operator +(TrafficCounters left, TrafficCounters right)
        {
            return new TrafficCounters(
                left.Rx + right.Rx,
                left.Tx + right.Tx
            );
        }

        /// <summary>
        /// Each difference is floored at 0 before construction, so an Rx of 100 minus an Rx of 150
        /// gives 0 rather than -50.
        /// </summary>
        public static TrafficCounters operator -(TrafficCounters left, TrafficCounters right)
        {
            return new TrafficCounters(
                Math.Max(left.Rx - right.Rx, 0),
                Math.Max(left.Tx - right.Tx, 0)
            );
        }
        
        public static TrafficCounters Add(TrafficCounters left, TrafficCounters right)
        {
            return left + right;
        }

        public static TrafficCounters Subtract(TrafficCounters left, TrafficCounters right)
        {
            return left - right;
        }

        public static TrafficCounters FromVpnConnectionCounters(VpnConnectionCounters counters)
        {
            return counters;
        }

        public bool Equals(TrafficCounters other)
        {
            return Rx == other.Rx && Tx == other.Tx;
        }

        public override bool Equals(object obj)
        {
            // A null value or a value of any other type makes the is test fail, so the result is
            // false.
            return obj is TrafficCounters && Equals((TrafficCounters) obj);
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiplication by 397 wrap on overflow instead of throwing when
            // the project compiles in checked mode.
            unchecked
            {
                return (Rx.GetHashCode() * 397) ^ Tx.GetHashCode();
            }
        }

        public long Total()
        {
            return Rx + Tx;
        }

        public override string ToString()
        {
            // The invariant culture keeps the numbers unlocalized, so an Rx of 5 and a Tx of 7
            // print as "Rx: 5, Tx: 7".
            return string.Format(CultureInfo.InvariantCulture, "{0}: {1}, {2}: {3}", nameof(Rx), Rx, nameof(Tx), Tx);
        }
    }
}
