/*
 * Exposes the interface indexes of the primary and tunnel adapters, with an InfoChanged event that
 * subscribers can hook to re-read them.
 */
using System;
namespace Foundation.Common.Networking
{
    public interface INetworkAdapterInfoService
    {
        event EventHandler InfoChanged;

        NetworkInterfaceIndex PrimaryAdapterInterfaceIndex { get; }

        NetworkInterfaceIndex TunnelAdapterInterfaceIndex { get; }
    }
}
