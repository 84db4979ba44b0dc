using System;
using System.Net;
using Foundation.Common.Networking;
using Xunit;

namespace Velbelor.Tests.Networking
{
	public class RoutingTests
	{
		[Fact]
		public void PrefixFromMaskClearsHostBits()
		{
			var prefix = IPNetworkPrefix.Create(IPAddress.Parse("192.168.1.77"), IPAddress.Parse("255.255.254.0"));

			Assert.Equal("192.168.0.0/23", prefix.ToString());
			Assert.Equal("0.0.0.0/0", IPNetworkPrefix.Create(new IPAddress(0), new IPAddress(0)).ToString());
			Assert.Equal("2001:db8::1/128", IPNetworkPrefix.CreateDirect(IPAddress.Parse("2001:db8::1")).ToString());
		}

		[Fact]
		public void BadMasksAndLengthsAreRejected()
		{
			Assert.Throws<ArgumentException>(() => IPNetworkPrefix.Create(IPAddress.Any, IPAddress.Parse("255.0.255.0")));
			Assert.Throws<ArgumentException>(() => IPNetworkPrefix.Create(IPAddress.Any, IPAddress.IPv6Any));
			Assert.Throws<ArgumentOutOfRangeException>(() => IPNetworkPrefix.Create(IPAddress.Any, 33));
		}

		[Fact]
		public void RoutingInterfaceQueryTakesIPv4Only()
		{
			Assert.Throws<ArgumentOutOfRangeException>(() => RoutingTable.QueryRoutingInterface(IPAddress.IPv6Loopback));
		}
	}
}
