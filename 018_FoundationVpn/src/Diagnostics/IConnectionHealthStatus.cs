/*
 * Exposes the current traffic state (inside the tunnel, outside it, no internet or unknown) and an
 * event raised when it changes.
 */
using System;
using Foundation.Common;

namespace Foundation.Vpn.Diagnostics
{
    public interface IConnectionHealthStatus
    {
        event EventHandler<ValueEventArgs<ConnectionTrafficState>> ConnectionTrafficStateChanged;

        ConnectionTrafficState ConnectionTrafficState { get; }
    }
}
