/*
 * Detailed connection-end event, tagged "connection_end_detailed" in "vpn"; it builds on
 * DetailedConnectionEvent and adds the same duration and traffic fields as ConnectionEnd.
 */
using Foundation.Common.Serialization.Json;
using Foundation.Common.Tracking.Declarative;
using Newtonsoft.Json;
using System;

namespace Foundation.Vpn.Reporting.Events
{
    [EventMetadata("connection_end_detailed", "vpn")]
    public class ConnectionEndDetailed : DetailedConnectionEvent
    {
        [JsonConverter(typeof(UnixTimeConverter))]
        [JsonProperty("duration")]
        public TimeSpan Duration { get; set; }

        [JsonProperty("traffic")]
        public ConnectionTraffic Traffic { get; set; }
    }
}
