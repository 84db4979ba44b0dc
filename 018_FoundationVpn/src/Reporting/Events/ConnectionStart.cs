/*
 * Connection-start event, tagged "connection_start" in "vpn", adding the start duration and the
 * client's connection configuration to the shared ConnectionEvent fields.
 */
using Foundation.Common.Serialization.Json;
using Foundation.Common.Tracking.Declarative;
using Newtonsoft.Json;
using System;

namespace Foundation.Vpn.Reporting.Events
{
    [EventMetadata("connection_start", "vpn")]
    public class ConnectionStart : ConnectionEvent
    {
        [JsonConverter(typeof(UnixTimeConverter))]
        [JsonProperty("duration")]
        public TimeSpan Duration { get; set; }

        [JsonProperty("client_connection_config")]
        public ClientConnectionConfiguration ClientConnectionConfiguration { get; set; }

        /// <summary>
        /// Creating the configuration up front lets callers set its members directly without a null
        /// check.
        /// </summary>
        public ConnectionStart()
        {
            ClientConnectionConfiguration = new ClientConnectionConfiguration();
        }
    }
}
