/*
 * Internal callbacks for session lifecycle changes. Start, restart, broken connection and end each
 * carry the connection info, and end also carries a reason. A failed connect carries a reason and
 * the exception.
 */
using System;
using Foundation.Common;
using NLog;

namespace Foundation.Vpn {
    internal interface INotifyVpnSessionEvents {
        void OnSessionStarted(IVpnConnectionInfo connectionInfo);

        void OnSessionRestarted(IVpnConnectionInfo connectionInfo);

        void OnConnectionBroken(IVpnConnectionInfo connectionInfo);

        void OnSessionEnded(Reason reason, IVpnConnectionInfo connectionInfo);

        void OnFailedToConnect(Reason reason, Exception exception);
    }
}
