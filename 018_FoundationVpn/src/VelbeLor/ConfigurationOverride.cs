/*
 * Holds optional overrides read from JSON by Newtonsoft property names: three endpoint strings and
 * a nullable LogEvents flag, which is null when the key is absent or null.
 */
using Newtonsoft.Json;

namespace Foundation.Vpn.VelbeLor
{

    internal class ConfigurationOverride
    {
        [JsonProperty("MainConfigurationEndpoint")]
        public string MainConfigurationEndpoint { get; set; }

        [JsonProperty("ServerConfigurationEndpoint")]
        public string ServerConfigurationEndpoint { get; set; }

        [JsonProperty("EliteEndpoint")]
        public string EliteEndpoint { get; set; }

        [JsonProperty("LogEvents")]
        public bool? LogEvents { get; set; }
    }

}
