/*
 * Common fields for VPN connection events: the attempt's time and id, reason, error, requested
 * location, protocol, server endpoint, session and service-discovery data, written under each
 * attribute's JSON key. ConnectionStart and ConnectionEnd derive from it.
 */
using Foundation.Common.Serialization.Json;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;

namespace Foundation.Vpn.Reporting.Events
{
    public class ConnectionEvent
    {
        [JsonConverter(typeof(UnixTimeConverter))]
        [JsonProperty("catime")]
        public DateTimeOffset ConnectionAttemptTime { get; set; }

        [JsonProperty("caid")]
        public Guid ConnectionAttemptId { get; set; }

        [JsonProperty("reason")]
        public string Reason { get; set; }

        [JsonProperty("reason_detail")]
        public string ReasonDetail { get; set; }

        /// <summary>
        /// The JSON key "error_code" maps to ErrorCategory, and "error" maps to ErrorCode. The
        /// keys, not the property names, decide the output.
        /// </summary>
        [JsonProperty("error_code")]
        public int ErrorCategory { get; set; }

        [JsonProperty("error")]
        public string ErrorCode { get; set; }

        [JsonProperty("to_country")]
        public string RequestedVirtualLocation { get; set; }

        [JsonProperty("protocol")]
        public string Protocol { get; set; }

        [JsonProperty("server_port")]
        public int ServerPort { get; set; }

        [JsonProperty("server_ip")]
        [JsonConverter(typeof(ToStringConverter))]
        public IPAddress ServerIP { get; set; }

        [JsonProperty("session_id")]
        public string SessionId { get; set; }

        [JsonProperty("hydra_version")]
        public string TunnelVersion { get; set; }

        [JsonProperty("unified_sd")]
        public bool UnifiedSD { get; set; }

        [JsonProperty("api_content")]
        public Dictionary<string, object> ServiceDiscoveryContent { get; set; }

        [JsonProperty("ucr_sd_source")]
        public string ServiceDiscoverySource { get; set; }

        [JsonProperty("sd_in_tunnel")]
        public int ServiceDiscoveryInTunnel { get; set; }

        /// <summary>
        /// Starting the dictionary empty means a new event serializes api_content as an empty
        /// object instead of null, unless a caller assigns null.
        /// </summary>
        public ConnectionEvent()
        {
            ServiceDiscoveryContent = new Dictionary<string, object>();
        }
    }
}
