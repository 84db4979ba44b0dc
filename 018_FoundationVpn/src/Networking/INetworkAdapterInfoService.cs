/*
 * Exposes the interface indexes of the primary and tunnel adapters. InfoChanged is a plain
 * EventHandler that carries no values, so handlers read the properties again.
 */
using System;
using Foundation.Common;
using Foundation.Common.Networking;
using JetBrains.Annotations;

namespace Foundation.Vpn.Networking
{
	public interface INetworkAdapterInfoService
	{
		event EventHandler InfoChanged;

		NetworkInterfaceIndex PrimaryAdapterInterfaceIndex { get; }
		NetworkInterfaceIndex TunnelAdapterInterfaceIndex { get; }
	}
}
