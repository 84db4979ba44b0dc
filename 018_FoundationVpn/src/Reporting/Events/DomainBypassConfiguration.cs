/*
 * JSON payload for bypass settings: an enabled flag plus two integer values under bypass_domains
 * and bypass_apps.
 */
using Foundation.Annotations;
using Newtonsoft.Json;

namespace Foundation.Vpn.Reporting.Events
{
    [PublicAPI]
    public class DomainBypassConfiguration
    {
        [JsonProperty("bypass_enabled")]
        public bool BypassEnabled { get; set; }

        [JsonProperty("bypass_domains")]
        public int BypassDomains { get; set; }

        [JsonProperty("bypass_apps")]
        public int BypassApps { get; set; }
    }
}
