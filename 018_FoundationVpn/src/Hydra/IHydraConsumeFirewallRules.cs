/*
 * Receives rule changes from HydraFirewallRuleProducer: sockets are permitted and forbidden one by
 * one, while adapter and process permits return an IDisposable handle.
 */
using System;
using Foundation.Common.Networking;

namespace Foundation.Vpn.Hydra
{
    /// <summary>
    /// Describes an <see cref="HydraFirewallRuleProducer"/> API consumer.
    /// </summary>
    internal interface IHydraConsumeFirewallRules
    {
        void PermitSocket(SocketInfo socketInfo);
        void ForbidSocket(SocketInfo socketInfo);
        IDisposable PermitNetworkAdapter(NetworkInterfaceIndex networkAdapterIndex);
        IDisposable PermitProcess(string path);
    }
}
