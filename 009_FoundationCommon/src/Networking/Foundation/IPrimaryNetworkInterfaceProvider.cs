using System;
using Foundation.Common.Networking;

namespace Foundation.Networking
{
	/// <summary>
	/// Tracks the hardware interface that carries the machine's IPv4 default route.
	/// </summary>
	public interface IPrimaryNetworkInterfaceProvider
	{
		/// <summary>
		/// <see cref="NetworkInterfaceIndex.Unknown"/> while no hardware interface is up.
		/// </summary>
		NetworkInterfaceIndex PrimaryIPv4HardwareNetworkInterface { get; }

		event EventHandler<PrimaryNetworkInterfaceChangedEventArgs> PrimaryIPv4HardwareNetworkInterfaceChanged;
	}

	/// <summary>
	/// The primary interface before (OldValue) and after (NewValue) a change.
	/// </summary>
	public sealed class PrimaryNetworkInterfaceChangedEventArgs : EventArgs
	{
		public PrimaryNetworkInterfaceChangedEventArgs(NetworkInterfaceIndex oldValue, NetworkInterfaceIndex newValue, bool sleeping = false)
		{
			OldValue = oldValue;
			NewValue = newValue;
			Sleeping = sleeping;
		}

		public NetworkInterfaceIndex OldValue { get; }

		public NetworkInterfaceIndex NewValue { get; }

		/// <summary>
		/// True when the change was seen while the system was going to or coming from sleep.
		/// </summary>
		public bool Sleeping { get; }
	}
}
