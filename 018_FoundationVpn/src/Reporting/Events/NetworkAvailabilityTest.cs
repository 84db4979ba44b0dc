/*
 * One network availability test record with a type, result and URL, serialized as JSON under
 * snake_case keys.
 */
using System;
using Newtonsoft.Json;

namespace Foundation.Vpn.Reporting.Events
{
    public class NetworkAvailabilityTest
    {
        [JsonProperty("type")]
        public string Type { get; set; }
            
        [JsonProperty("result")]
        public string Result { get; set; }
            
        [JsonProperty("url")]
        public Uri Url { get; set; }
    }
}
