/*
 * Connection-end event, tagged by EventMetadata as "connection_end" in "vpn", adding the duration
 * and traffic to the shared ConnectionEvent fields.
 */
using Foundation.Common.Serialization.Json;
using Foundation.Common.Tracking.Declarative;
using Newtonsoft.Json;
using System;

namespace Foundation.Vpn.Reporting.Events
{
    [EventMetadata("connection_end", "vpn")]
    public class ConnectionEnd : ConnectionEvent
    {
        [JsonConverter(typeof(UnixTimeConverter))]
        [JsonProperty("duration")]
        public TimeSpan Duration { get; set; }

        [JsonProperty("traffic")]
        public ConnectionTraffic Traffic { get; set; }
    }
}
