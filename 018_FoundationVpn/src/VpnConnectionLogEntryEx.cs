/*
 * Extends the base VPN connection log record with the connection's duration, route and SNI. Text
 * output, hashing and equality each take the base record's result first and then add the three new
 * values in the same order.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace Foundation.Vpn
{
    public sealed record VpnConnectionLogEntryEx : VpnConnectionLogEntry
    {
        public VpnConnectionLogEntryEx(string host, IPAddress address, int port, int state, int error, TimeSpan duration, string route, string sni)
            : base(host, address, port, state, error)
        {
            Duration = duration;
            Route = route;
            Sni = sni;
        }

        public TimeSpan Duration { get; }
        public string Route { get; }
        public string Sni { get; }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("VpnConnectionLogEntryEx");
            builder.Append(" { ");
            // PrintMembers always returns true here, so a space comes before the closing brace,
            // e.g. "VpnConnectionLogEntryEx { ..., Duration = 00:00:01.5000000, Route = r, Sni = s
            // }".
            if (PrintMembers(builder))
            {
                builder.Append(' ');
            }
            builder.Append('}');
            return builder.ToString();
        }

        protected override bool PrintMembers(StringBuilder builder)
        {
            // The separator is written only when the base wrote members, so the text never starts
            // with a stray comma.
            if (base.PrintMembers(builder))
            {
                builder.Append(", ");
            }
            builder.Append("Duration = ");
            builder.Append(Duration.ToString());
            builder.Append(", ");
            builder.Append("Route = ");
            // A null Route or Sni appends nothing, leaving the label followed directly by the next
            // separator.
            builder.Append(Route);
            builder.Append(", ");
            builder.Append("Sni = ");
            builder.Append(Sni);
            return true;
        }

        public override int GetHashCode()
        {
            // Each added member is folded in by multiplying the running value by the same constant
            // and adding that member's hash, in the order Equals compares them.
            return (((base.GetHashCode() * -1521134295) + EqualityComparer<TimeSpan>.Default.GetHashCode(Duration)) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Route)) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Sni);
        }

        public bool Equals(VpnConnectionLogEntryEx other)
        {
            // The same reference returns early, before any member is compared.
            if ((object)this == other)
            {
                return true;
            }
            if (base.Equals(other) && EqualityComparer<TimeSpan>.Default.Equals(Duration, other.Duration) && EqualityComparer<string>.Default.Equals(Route, other.Route))
            {
                return EqualityComparer<string>.Default.Equals(Sni, other.Sni);
            }
            return false;
        }
    }
}
