using System;
using Foundation.Networking.Sockets;
using JetBrains.Annotations;

namespace Foundation.Vpn.Networking
{
	public interface ISocketFactoryRegistrar
	{
		/// <summary>
		/// Disposing the returned object removes the override.
		/// </summary>
		IDisposable RegisterSocketFactoryOverride(ISocketFactory socketFactory);
	}
}
