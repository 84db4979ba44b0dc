/*
 * Declares the firewall operations that consumers can request. Sockets are permitted and forbidden
 * by paired calls, while adapter and process permits return disposable handles.
 */
using System;
using Foundation.Common.Networking;

namespace Foundation.Vpn.Firewall
{
    public interface IConsumeFirewallRules
    {
        void PermitSocket(SocketInfo socketInfo);
        void ForbidSocket(SocketInfo socketInfo);
        IDisposable PermitNetworkAdapter(int networkAdapterIndex);

        IDisposable PermitProcess(string path);
    }
}
