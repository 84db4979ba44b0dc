using System.Collections.Generic;
using System.Net;
using Foundation.Firewall.Modules.BypassDomains;
using Xunit;

namespace Velbelor.Tests.Firewall
{
	public class BypassDomainsTests
	{
		private sealed class Routes : IBypassRouteService
		{
			public readonly List<string> Log = new List<string>();

			public bool AddBypassRoute(IPAddress destination) { Log.Add("+" + destination); return true; }

			public bool DeleteBypassRoute(IPAddress destination) { Log.Add("-" + destination); return true; }
		}

		[Fact]
		public void ResolvedAddressesOfListedDomainsAndSubdomains_AreRoutedOutside_UntilTheDomainIsDropped()
		{
			var routes = new Routes();
			var service = new BypassDomainRoutingService(routes);
			service.InvalidateDomains(new[] { "Example.com", "other.org" });

			Assert.True(service.TryAddBypassRoutes("www.example.com", new[] { IPAddress.Parse("192.0.2.1") }));
			Assert.False(service.TryAddBypassRoutes("badexample.com", new[] { IPAddress.Parse("192.0.2.2") }));
			Assert.True(service.TryAddBypassRoutes("other.org", new[] { IPAddress.Parse("192.0.2.3") }));
			Assert.Equal(new[] { "+192.0.2.1", "+192.0.2.3" }, routes.Log);

			// Only the dropped domain (with its subdomains) loses its routes; the rest go on cleanup.
			service.InvalidateDomains(new[] { "other.org" });
			Assert.Equal("-192.0.2.1", routes.Log[2]);
			service.CleanAllRoutes();
			Assert.Equal(new[] { "+192.0.2.1", "+192.0.2.3", "-192.0.2.1", "-192.0.2.3" }, routes.Log);
		}
	}
}
