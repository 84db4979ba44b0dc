/*
 * Holds the VPN protocol entries exchanged as the optional protocol_list member. A newly
 * constructed instance starts with an empty array, and the static Default holds three named
 * entries.
 */
namespace Foundation.Vpn.ServiceDiscovery.VpnProtocols;

using System.Runtime.Serialization;

[DataContract]
public sealed class VpnProtocolsConfiguration
{
    /// <summary>
    /// Gets default VPN protocols configuration.
    /// </summary>
    public static readonly VpnProtocolsConfiguration Default = new()
    {
        Protocols = new VpnProtocolConfiguration[]
        {
            new()
            {
                // Default is one shared static instance, and its Protocols array is fixed-size;
                // internal setters stop code outside the assembly from replacing names or the
                // list.
                Name = "com.bravelor.isp.skin.netshieldvpn.vpnprotocol.ikev2"
            },
            new()
            {
                Name = "com.bravelor.isp.skin.netshieldvpn.vpnprotocol.openvpnudp"
            },
            new()
            {
                Name = "com.bravelor.isp.skin.netshieldvpn.vpnprotocol.openvpntcp"
            }
        }
    };

    /// <summary>
    /// Gets VPN protocols.
    /// </summary>
    [DataMember(Name = "protocol_list", IsRequired = false)]
    public ICollection<VpnProtocolConfiguration> Protocols { get; internal set; } = Array.Empty<VpnProtocolConfiguration>();
}
