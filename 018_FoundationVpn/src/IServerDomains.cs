/*
 * Supplies config data that can be null, and a next domain URI that is never null.
 */
using JetBrains.Annotations;
using System;
using Foundation.ServiceDiscovery;
using NLog;

namespace Foundation.Vpn
{
	public interface IServerDomains
	{
		[CanBeNull]
		ISection ConfigData { get; }

		[NotNull]
		Uri GetNextDomain();
	}
}
