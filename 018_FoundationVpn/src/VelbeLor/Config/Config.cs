/*
 * Holds the endpoint addresses and event-logging flag read from JSON through Newtonsoft.Json
 * attribute mappings.
 */
using Newtonsoft.Json;

namespace Foundation.Vpn.VelbeLor.Config
{
    internal class Config
    {
        [JsonProperty("MainConfigurationEndpoint")]
        public string MainConfigurationEndpoint { get; set; }

        [JsonProperty("ServerConfigurationEndpoint")]
        public string ServerConfigurationEndpoint { get; set; }

        [JsonProperty("EliteEndpoint")]
        public string EliteEndpoint { get; set; }

        /// <summary>
        /// Being nullable, this is null when the key is absent, distinct from an explicit false.
        /// </summary>
        [JsonProperty("LogEvents")]
        public bool? LogEvents { get; set; }
    }
}
