/*
 * Records the end of a connection, taking the start time from the matching start event and
 * computing duration and traffic for the payload.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using Foundation.Vpn.VelbeLor.Gpr;

namespace Velbelor.Windows.Interface.ReportingEvents
{
    internal sealed class ConnectionEndEvent : ConnectionEvent, IGprEvent
    {
        public ConnectionEndEvent(ConnectionStartEvent startEvent) : base(startEvent)
        {
            InitiatedAtUtc = startEvent.InitiatedAtUtc;
        }

        public DateTime ConcludedAtUtc { get; set; }

        /// <summary>
        /// Worked out in whole milliseconds on each read. A connection that ended 2.5 seconds after
        /// it began gives 2500. ConcludedAtUtc must be set first, or the default DateTime makes
        /// this a large negative value.
        /// </summary>
        public long Duration => (long)(ConcludedAtUtc - InitiatedAtUtc).TotalMilliseconds;

        public ReportingTraffic Traffic { get; set; }

        public override string EventName => "connection_end";

        public IDictionary<string, object> Payload
        {
            get
            {
                var builder = ImmutableDictionary.CreateBuilder<string, object>();
                builder.Add("duration", Duration);
                builder.Add("traffic", Traffic);
                // Added after duration and traffic, and a duplicate key from the base payload
                // would throw.
                builder.AddRange(base.Payload);
                return builder.ToImmutable();
            }
        }
    }
}
