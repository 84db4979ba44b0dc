namespace Foundation.Vpn.ServiceDiscovery.VpnProtocols;

using System.Runtime.Serialization;

/// <summary>
/// Represents VPN protocol configuration.
/// </summary>
[DataContract]
public sealed class VpnProtocolConfiguration
{
    /// <summary>
    /// Gets VPN protocol's name.
    /// </summary>
    [DataMember(Name = "name", IsRequired = true)]
    public string Name { get; internal set; } = string.Empty;
}
