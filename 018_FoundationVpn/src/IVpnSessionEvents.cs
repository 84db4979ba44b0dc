/*
 * Public events for the session lifecycle. Started, restarted, ended and broken pass the
 * connection info, auto-termination passes a Reason, and a failed connect uses its own event args.
 */
using System;
using Foundation.Common;
using JetBrains.Annotations;
using NLog;

namespace Foundation.Vpn
{
	public interface IVpnSessionEvents
	{
		event EventHandler<ValueEventArgs<IVpnConnectionInfo>> SessionStarted;
		event EventHandler<ValueEventArgs<IVpnConnectionInfo>> SessionRestarted;
		event EventHandler<ValueEventArgs<IVpnConnectionInfo>> SessionEnded;
		event EventHandler<ValueEventArgs<IVpnConnectionInfo>> ConnectionBroken;
		event EventHandler<ValueEventArgs<Reason>> SessionAutoTerminated;

		event EventHandler<FailedToConnectEventArgs> FailedToConnect;
	}
}
