using System;
using System.Net;
using System.Net.Sockets;
using Foundation.Annotations;

namespace Foundation.Common.Networking
{
	/// <summary>
	/// A network given as address and prefix length (CIDR), host bits cleared, e.g. 128.0.0.0/1.
	/// </summary>
	public sealed class IPNetworkPrefix
	{
		private IPNetworkPrefix(IPAddress address, int prefixLength)
		{
			Address = address;
			PrefixLength = prefixLength;
		}

		public IPAddress Address { get; }

		public int PrefixLength { get; }

		public AddressFamily AddressFamily => Address.AddressFamily;

		public static IPNetworkPrefix Create([NotNull] IPAddress address, int prefixLength)
		{
			Check.NotNull(address, nameof(address));

			var bytes = address.GetAddressBytes();
			if (prefixLength < 0 || prefixLength > bytes.Length * 8)
			{
				throw new ArgumentOutOfRangeException(nameof(prefixLength), prefixLength, "Invalid prefix length.");
			}

			// Bits past the prefix belong to hosts, not to the network.
			for (var bit = prefixLength; bit < bytes.Length * 8; bit++)
			{
				bytes[bit / 8] &= (byte)~(0x80 >> (bit % 8));
			}

			return new IPNetworkPrefix(new IPAddress(bytes), prefixLength);
		}

		public static IPNetworkPrefix Create([NotNull] IPAddress address, [NotNull] IPAddress mask)
		{
			Check.NotNull(address, nameof(address));
			Check.NotNull(mask, nameof(mask));

			if (mask.AddressFamily != address.AddressFamily)
			{
				throw new ArgumentException("The mask is of another address family.", nameof(mask));
			}

			// A mask is a run of ones followed by zeros only; its length is the prefix length.
			var maskBytes = mask.GetAddressBytes();
			var prefixLength = 0;
			var ended = false;
			for (var bit = 0; bit < maskBytes.Length * 8; bit++)
			{
				var set = (maskBytes[bit / 8] & (0x80 >> (bit % 8))) != 0;
				if (set && ended)
				{
					throw new ArgumentException("The mask is not contiguous.", nameof(mask));
				}

				if (set) prefixLength++;
				else ended = true;
			}

			return Create(address, prefixLength);
		}

		/// <summary>
		/// A prefix that holds the single address (a host route: /32 or /128).
		/// </summary>
		public static IPNetworkPrefix CreateDirect([NotNull] IPAddress address)
		{
			Check.NotNull(address, nameof(address));

			return Create(address, address.GetAddressBytes().Length * 8);
		}

		public override string ToString() => Address + "/" + PrefixLength;
	}
}
