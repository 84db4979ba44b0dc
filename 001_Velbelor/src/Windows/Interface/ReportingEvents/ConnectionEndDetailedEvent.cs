/*
 * Extends a finished connection's event with the servers that did and did not work. It builds a
 * payload that lists every server attempt along with duration, network availability and traffic,
 * plus the base event's fields.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using Foundation.Common;
using Foundation.Vpn.VelbeLor.Gpr;

namespace Velbelor.Windows.Interface.ReportingEvents
{
    internal sealed class ConnectionEndDetailedEvent : ConnectionEvent, IGprEvent
    {
        public ConnectionEndDetailedEvent(ConnectionEndEvent connectionEvent, ICollection<DomainInfoInternal> goodServers, ICollection<DomainInfoInternal> badServers) : base(connectionEvent)
        {
            Guard.ThrowIfNullArgument(connectionEvent, nameof(connectionEvent));

            GoodServers = Guard.VerifyArgumentNotNull(goodServers, nameof(goodServers));
            BadServers = Guard.VerifyArgumentNotNull(badServers, nameof(badServers));

            // The duration is copied once here, so later changes to the source event do not reach
            // this one.
            Duration = connectionEvent.Duration;
        }

        public ICollection<DomainInfoInternal> GoodServers { get; }

        public ICollection<DomainInfoInternal> BadServers { get; }

        public long Duration { get; set; }

        /// <summary>
        /// These stay 0 and null in the payload unless the caller sets them.
        /// </summary>
        public double NetworkAvailability { get; set; }

        public ReportingTraffic Traffic { get; set; }

        public override string EventName => "connection_end_detailed";

        public IDictionary<string, object> Payload
        {
            get
            {
                // Good and bad servers go into one list, good first; bad ones carry the connection
                // error code, and each entry gets the whole connection duration.
                var serverInfos = GoodServers.Select(x => new ConnectionAttemptInfo(x, Duration))
                    .Concat(BadServers.Select(x => new ConnectionAttemptInfo(x, Duration) { ErrorCode = (int)ConnectionAttemptError.Connection }))
                    .ToArray();

                var builder = ImmutableDictionary.CreateBuilder<string, object>();
                builder.Add("duration", Duration);
                builder.Add("network_availability", NetworkAvailability);
                builder.Add("details", serverInfos);
                builder.Add("traffic", Traffic);
                // The builder's Add throws on a key that is already present, so the base payload
                // must not contain duration, network_availability, details or traffic.
                builder.AddRange(base.Payload);
                return builder.ToImmutable();
            }
        }
    }
}
