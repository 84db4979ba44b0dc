/*
 * Data contract for the VPN protocol list, plus a static fallback list.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Foundation.Vpn.ServiceDiscovery
{
    [DataContract(Name = "vpn_protocols", Namespace = "urn:sd")]
    public sealed class VpnProtocolsConfiguration
    {
        /// <summary>
        /// Default is one shared instance whose Protocols is an array, so Add or Remove through
        /// ICollection throws NotSupportedException.
        /// </summary>
        public static readonly VpnProtocolsConfiguration Default  =
            new VpnProtocolsConfiguration
            {
                Protocols = new[]
                {
                    new VpnProtocolConfiguration
                    {
                        // Entry order is WireGuardSfs first, then WireGuard.
                        Name = VpnProtocol.WireGuardSfs.ProtocolName
                    },
                    new VpnProtocolConfiguration
                    {
                        Name = VpnProtocol.WireGuard.ProtocolName
                    }
                }
            };

        /// <summary>
        /// Gets or sets protocol list
        /// </summary>
        [DataMember(Name = "protocol_list", IsRequired = false)]
        public ICollection<VpnProtocolConfiguration> Protocols { get; internal set; } =
            new VpnProtocolConfiguration[0];
    }
}
