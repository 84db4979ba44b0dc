/*
 * Detailed connection-start event, tagged "connection_start_detailed", adding a list of per-server
 * ConnectionDetails, the start duration and the client connection configuration.
 */
using Foundation.Common.Serialization.Json;
using Foundation.Common.Tracking.Declarative;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Foundation.Vpn.Reporting.Events
{
    [EventMetadata("connection_start_detailed", "vpn")]
    public class ConnectionStartDetailed : DetailedConnectionEvent
    {
        /// <summary>
        /// The list is created once in the constructor and exposed without a setter, so callers add
        /// ConnectionDetails entries to it instead of replacing it.
        /// </summary>
        private readonly ICollection<ConnectionDetails> _details;

        [JsonProperty("details")]
        public ICollection<ConnectionDetails> Details => _details;

        [JsonConverter(typeof(UnixTimeConverter))]
        [JsonProperty("duration")]
        public TimeSpan Duration { get; set; }

        [JsonProperty("client_connection_config")]
        public ClientConnectionConfiguration ClientConnectionConfiguration { get; set; }

        public ConnectionStartDetailed()
        {
            _details = new List<ConnectionDetails>();
            ClientConnectionConfiguration = new ClientConnectionConfiguration();
        }
    }
}
