/*
 * Connection event extended with a network availability value, written through DoubleConverter,
 * and a notes object. The constructor creates a notes instance, so Notes is non-null unless a
 * caller replaces it.
 */
using Foundation.Annotations;
using Foundation.Common.Serialization.Json;
using Newtonsoft.Json;

namespace Foundation.Vpn.Reporting.Events
{
    [PublicAPI]
    public class DetailedConnectionEvent : ConnectionEvent
    {
        public DetailedConnectionEvent()
        {
            Notes = new DetailedConnectionEventNotes();
        }

        [JsonProperty("network_availability"), JsonConverter(typeof(DoubleConverter))]
        public double NetworkAvailability { get; set; }

        [JsonProperty("notes")]
        public DetailedConnectionEventNotes Notes { get; set; }
    }
}
