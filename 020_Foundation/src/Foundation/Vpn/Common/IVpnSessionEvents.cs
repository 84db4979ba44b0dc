/*
 * Session lifecycle events: the start, restart and end events carry the connection info, while
 * ConnectionBroken and FailedToConnect carry no data.
 */
using System;
using Foundation.Common;

namespace Foundation.Vpn.Common
{
    public interface IVpnSessionEvents
    {
        event EventHandler<ValueEventArgs<IVpnConnectionInfo>> SessionStarted;
        event EventHandler<ValueEventArgs<IVpnConnectionInfo>> SessionRestarted;
        event EventHandler<ValueEventArgs<IVpnConnectionInfo>> SessionEnded;
        event EventHandler ConnectionBroken;
        event EventHandler FailedToConnect;
    }
}
