/*
 * Describes a network adapter for reporting as three JSON-named strings, each null until set.
 */
namespace Foundation.Vpn.Reporting
{
    using Newtonsoft.Json;

    public class NetworkAdapterInfo
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("service_name")]
        public string ServiceName { get; set; }

        [JsonProperty("connection_status")]
        public string ConnectionStatus { get; set; }
    }
}
