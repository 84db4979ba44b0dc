/*
 * Diagnostic notes for a detailed connection event: availability tests, supported network
 * adapters, all network adapters and connection durations, each under a snake_case JSON key.
 * Nothing here creates the collections, so they start null.
 */
using System.Collections.Generic;
using Foundation.Annotations;
using Foundation.Common;
using Newtonsoft.Json;

namespace Foundation.Vpn.Reporting.Events
{
    [PublicAPI]
    public class DetailedConnectionEventNotes
    {
        [JsonProperty("network_availability_tests")]
        public ICollection<NetworkAvailabilityTest> NetworkAvailabilityTests { get; set; }

        [JsonProperty("supported_network_adapters")]
        public ICollection<NetworkAdapterInfo> SupportedNetworkAdapters { get; set; }

        [JsonProperty("network_adapters")]
        public ICollection<NetworkAdapterInfo> NetworkAdapters { get; set; }

        [JsonProperty("durations")]
        public ICollection<ConnectionDuration> Durations { get; set; }
    }
}
