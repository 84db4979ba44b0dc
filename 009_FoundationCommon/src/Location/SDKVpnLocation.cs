/*
 * Describes one VPN location as a data contract whose sub_locations hold further locations of the
 * same type, forming a tree.
 */
using System.Collections.Generic;

namespace Foundation.Common.Location;

[System.Runtime.Serialization.DataContract]
public sealed class SDKVpnLocation
{
    /// <summary>
    /// Starts every member non-null, with no sub-locations.
    /// </summary>
    public SDKVpnLocation()
    {
        Code = string.Empty;
        Name = string.Empty;
        SubLocations = new List<SDKVpnLocation>();
    }

    [System.Runtime.Serialization.DataMember(IsRequired = true, Name = "code")]
    public string Code { get; set; }

    [System.Runtime.Serialization.DataMember(IsRequired = true, Name = "name")]
    public string Name { get; set; }

    [System.Runtime.Serialization.DataMember(IsRequired = true, Name = "is_available")]
    public bool IsAvailable { get; set; }

    /// <summary>
    /// Unlike the other three members, this one is optional on the wire.
    /// </summary>
    [System.Runtime.Serialization.DataMember(Name = "sub_locations")]
    public IEnumerable<SDKVpnLocation> SubLocations { get; set; }
}
