/*
 * An established connection: non-null info, a Broken event, an async disconnect that takes a
 * reason, and both synchronous and asynchronous disposal.
 */
using System;
using System.Threading.Tasks;
using Foundation.Annotations;
using JetBrains.Annotations;

namespace Foundation.Vpn
{
	using Foundation.Common;

	public interface IVpnConnection : IAsyncDisposable, IDisposable
	{
		[NotNull]
		IVpnConnectionInfo Info { get; }

		event EventHandler<ConnectionBrokenEventArgs> Broken;

		[NotNull]
		Task DisconnectAsync(Reason reason);
	}
}
