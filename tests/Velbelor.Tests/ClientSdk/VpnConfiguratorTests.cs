using System.Threading;
using System.Threading.Tasks;
using Foundation.Common.Data;
using Foundation.Vpn;
using Foundation.Vpn.Common;
using Velbelor.Windows.Sdk.VpnConfiguration;
using Xunit;

namespace Velbelor.Tests.ClientSdk
{
	// The VPN configurator's options from the user's settings, before the wrapped configurator runs.
	public sealed class VpnConfiguratorTests
	{
		[Fact]
		public async Task Unset_settings_keep_leak_protection_on_and_bypass_nothing()
		{
			var next = new Next();
			var builder = new VpnOptionsBuilder( null ).PreventIPLeaks( false ).BypassDomains( true );

			await new VelbelorVpnConfigurator( next, new VelbelorVpnOptions() ).ConfigureOptions( builder, CancellationToken.None );

			var options = builder.Build();
			Assert.True( options.EnableIPLeakPrevention );
			Assert.False( options.EnableBypassDomains );
			Assert.Empty( options.BypassDomains );
			Assert.True( next.Called );
		}

		[Fact]
		public async Task Only_the_domains_marked_excluded_are_bypassed()
		{
			var settings = new VelbelorVpnOptions
			{
				PreventIPLeaks = Valuable.Create( false ),
				ExcludeDomains = Valuable.Create( true ),
				ExcludedDomainsList = Valuable.Create( new[] { new ExcludedDomain { Domain = "a.example", Excluded = true }, new ExcludedDomain { Domain = "b.example", Excluded = false } } ),
			};
			var builder = new VpnOptionsBuilder( null );

			await new VelbelorVpnConfigurator( new Next(), settings ).ConfigureOptions( builder, CancellationToken.None );

			var options = builder.Build();
			Assert.False( options.EnableIPLeakPrevention );
			Assert.True( options.EnableBypassDomains );
			Assert.Equal( new[] { "a.example" }, options.BypassDomains );
		}

		private sealed class Next : IVpnConnectionConfigurator
		{
			public bool Called;

			public ValueTask ConfigureOptions( VpnOptionsBuilder builder, CancellationToken token )
			{
				Called = true;
				return default;
			}
		}
	}
}
