/*
 * JSON payload for connection traffic, with two long values serialized as bytes_in and bytes_out.
 */
using Foundation.Annotations;
using Newtonsoft.Json;

namespace Foundation.Vpn.Reporting.Events
{
    [PublicAPI]
    public class ConnectionTraffic
    {
        [JsonProperty("bytes_in")]
        public long BytesIn { get; set; }

        [JsonProperty("bytes_out")]
        public long BytesOut { get; set; }
    }
}
