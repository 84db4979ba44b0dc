using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace Foundation.Common.Networking
{
	/// <summary>
	/// The local index of a network interface (NET_IFINDEX); blittable so native rows can hold it.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public readonly struct NetworkInterfaceIndex : IEquatable<NetworkInterfaceIndex>
	{
		/// <summary>
		/// NET_IFINDEX_UNSPECIFIED: no interface.
		/// </summary>
		public static readonly NetworkInterfaceIndex Unknown = new NetworkInterfaceIndex(0);

		/// <summary>
		/// The software loopback interface; IPv4 and IPv6 share index 1.
		/// </summary>
		public static readonly NetworkInterfaceIndex Loopback = new NetworkInterfaceIndex(1);

		public static readonly NetworkInterfaceIndex IPv6Loopback = new NetworkInterfaceIndex(1);

		private readonly int mIndex;

		public NetworkInterfaceIndex(int index)
		{
			mIndex = index;
		}

		public int Index => mIndex;

		public static explicit operator int(NetworkInterfaceIndex index) => index.mIndex;

		public static explicit operator NetworkInterfaceIndex(int index) => new NetworkInterfaceIndex(index);

		public static explicit operator NetworkInterfaceIndex(uint index) => new NetworkInterfaceIndex(unchecked((int)index));

		public static bool operator ==(NetworkInterfaceIndex left, NetworkInterfaceIndex right) => left.mIndex == right.mIndex;

		public static bool operator !=(NetworkInterfaceIndex left, NetworkInterfaceIndex right) => left.mIndex != right.mIndex;

		public bool Equals(NetworkInterfaceIndex other) => mIndex == other.mIndex;

		public override bool Equals(object obj) => obj is NetworkInterfaceIndex other && Equals(other);

		public override int GetHashCode() => mIndex;

		public override string ToString() => mIndex.ToString(CultureInfo.InvariantCulture);
	}
}
