/*
 * Registers a socket factory override and returns an IDisposable for that registration.
 */
using System;
using Foundation.Common.Networking;
using JetBrains.Annotations;

namespace Foundation.Vpn.Networking
{
	public interface ISocketFactoryRegistrar
	{
		IDisposable RegisterSocketFactoryOverride(ISocketFactory socketFactory);
	}
}
