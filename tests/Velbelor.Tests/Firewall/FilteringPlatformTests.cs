using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using Foundation.Common.Networking;
using Foundation.Firewall.FilteringPlatform;
using Foundation.Firewall.Rules;
using Foundation.Interop.Wfp;
using Xunit;

namespace Velbelor.Tests.Firewall
{
	public class FilteringPlatformTests
	{
		private static long WeightOf(Filter filter)
		{
			var value = new UnsafeNativeMethods.FWP_VALUE0();
			filter.Weight.GetValue(ref value);
			return Marshal.ReadInt64(value.any);
		}

		[Fact]
		public void Rules_BecomeFiltersPerLayer_WeighedInTheirOrder()
		{
			var factory = new DefaultRuleBuilderFactory();
			var rules = new[]
			{
				factory.CreateFilteringRule("Allow subnet").WithAddressFamily(AddressFamily.InterNetwork).WithRemoteIPNetworkPrefix(IPNetworkPrefix.Create(IPAddress.Parse("10.0.0.0"), 8)).WithFilteringFlags(FilteringFlags.Allow).Build(),
				factory.CreateFilteringRule("DNS replies").WithProtocol(ProtocolType.Udp).WithRemotePort(53).WithDirection(FilteringRuleDirection.In).WithFilteringFlags(FilteringFlags.Filter).Build(),
				factory.CreateFilteringRule("Block ICMP").WithProtocol(ProtocolType.Icmp).WithDirection(FilteringRuleDirection.In).WithFilteringFlags(FilteringFlags.Block | FilteringFlags.FilterAsIPPackets).Build(),
				factory.CreateFilteringRule("Block all").WithFilteringFlags(FilteringFlags.Block).Build()
			};

			var filters = WindowsFilteringPlatformRuleConsumer.CreateFilters(rules).ToArray();

			// Filter-only rules are the filtering thread's; the others get a filter per layer of their family and direction.
			Assert.Equal(new[] { "Allow subnet", "Allow subnet", "Block ICMP", "Block ICMP", "Block all", "Block all", "Block all", "Block all" }, filters.Select(f => f.Name));
			Assert.Equal(new[] { Layer.AleAuthConnectV4, Layer.AleAuthRecvAcceptV4 }, filters.Take(2).Select(f => f.Layer).ToArray());
			Assert.Equal(new[] { Layer.AleAuthRecvAcceptV4, Layer.AleAuthRecvAcceptV6 }, filters.Skip(2).Take(2).Select(f => f.Layer).ToArray());
			Assert.Equal(new[] { FilterAction.Permit, FilterAction.Permit }, filters.Take(2).Select(f => f.Action).ToArray());
			Assert.All(filters.Skip(2), f => Assert.Equal(FilterAction.Block, f.Action));
			Assert.NotNull(filters[0].Condition);
			Assert.Null(filters.Last().Condition);
			// Earlier rules weigh more, so the engine tries them first.
			Assert.Equal(new long[] { 3, 3, 2, 2, 1, 1, 1, 1 }, filters.Select(WeightOf));
		}
	}
}
