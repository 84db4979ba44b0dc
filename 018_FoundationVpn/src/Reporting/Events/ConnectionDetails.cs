/*
 * Data shapes for per-server connection details, serialized with Newtonsoft.Json under the
 * snake_case keys given in each attribute. ConnectionDetails holds the server address, port,
 * route, errors and a ConnectionDurations block of optional per-stage values.
 */
using Foundation.Common.Serialization.Json;
using Newtonsoft.Json;
using System;
using System.Net;

namespace Foundation.Vpn.Reporting.Events
{
    public class ConnectionDetails
    {
        [JsonProperty("server_domain")]
        public string ServerDomain { get; set; }

        /// <summary>
        /// The address is written through ToStringConverter rather than Newtonsoft's default
        /// handling of IPAddress.
        /// </summary>
        [JsonProperty("server_ip")]
        [JsonConverter(typeof(ToStringConverter))]
        public IPAddress ServerIP { get; set; }

        [JsonProperty("server_port")]
        public int ServerPort { get; set; }

        [JsonProperty("duration")]
        public ConnectionDurations Duration { get; set; }

        [JsonProperty("error_code")]
        public int ErrorCode { get; set; }

        [JsonProperty("route_id")]
        public string RouteId { get; set; }
		
		/// <summary>
		/// Nullable, so an absent protocol error stays distinct from zero. The JSON key "error"
		/// holds this value, and "error_code" holds ErrorCode.
		/// </summary>
		[JsonProperty("error")]
        public int? ProtocolError { get; set; }

        [JsonProperty("sni")]
        public string SniDomain { get; set; }
    }

    public class ConnectionDuration
    {
        [JsonProperty("operation")]
        public string Operation { get; set; }

        [JsonProperty("duration")]
        [JsonConverter(typeof(UnixTimeConverter))]
        public TimeSpan Duration { get; set; }
    }

    public class ConnectionDurations
    {
        /// <summary>
        /// Each stage is an int?, so a stage the connection never reached can be left null instead
        /// of being reported as zero.
        /// </summary>
        [JsonProperty("tls_handshake_started")]
        public int? TlsHandshakeStarted { get; set; }

        [JsonProperty("tcp_handshake_completed")]
        public int? TcpHandshakeCompleted { get; set; }

        [JsonProperty("transport_ready")]
        public int? TransportReady { get; set; }

        [JsonProperty("tls_handshake_completed")]
        public int? TlsHandshakeCompleted { get; set; }

        [JsonProperty("closed_successfully")]
        public int? ClosedSuccessfully { get; set; }
    }
}
