/*
 * Data contracts for the virtual location tree: a list of top-level locations, each identified by
 * a code and carrying an availability flag and optional nested sublocations.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Foundation.Vpn.ServiceDiscovery.VirtualLocations
{
    [DataContract]
    public class VirtualLocation
    {
        [DataMember(Name = "code", IsRequired = true)]
        public string Code { get; internal set; }

        [DataMember(Name = "available", IsRequired = true)]
        public bool IsAvailable { get; internal set; }

        /// <summary>
        /// Optional, so a deserialized node may have null children. Each child is again a
        /// VirtualLocation, which lets the tree nest to any depth.
        /// </summary>
        [DataMember(Name = "sublocations")]
        public ICollection<VirtualLocation> Children { get; internal set; }
    }

    [DataContract(Name = "virtual_locations", Namespace = "urn:vpn/sd")]
    public sealed class VirtualLocationsSettings
    {
        /// <summary>
        /// Required, so a section without location_list fails to deserialize.
        /// </summary>
        [DataMember(Name = "location_list", IsRequired = true)]
        public ICollection<VirtualLocation> Locations { get; internal set; }
    }
}
