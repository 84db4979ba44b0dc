/*
 * Event carrying a VPN protocols configuration; its constructor is internal, so only this assembly
 * can raise it, while any code can read VpnProtocols.
 */
using Foundation.Annotations;
using Foundation.Common.Events;
using Foundation.Vpn.ServiceDiscovery.VpnProtocols;

namespace Foundation.Vpn.ServiceDiscovery.Events
{
    public sealed class VpnProtocolsUpdatedEvent : EventBase
    {
        private readonly VpnProtocolsConfiguration _vpnProtocols;

        internal VpnProtocolsUpdatedEvent([NotNull] VpnProtocolsConfiguration vpnProtocols)
        {
            _vpnProtocols = Check.NotNull(vpnProtocols, nameof(vpnProtocols));
        }

        public VpnProtocolsConfiguration VpnProtocols => _vpnProtocols;
    }
}
