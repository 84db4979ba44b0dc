using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Common.Networking;
using Foundation.Common.Web;
using Foundation.Networking;
using Foundation.Vpn;
using Foundation.Vpn.ServiceDiscovery;
using Foundation.Vpn.ServiceDiscovery.Reachability;
using Velbelor.Stubs.Backend;

namespace Velbelor.Tests
{
	// The shared doubles of the unit tests.

	/// <summary>Values a test puts in by key.</summary>
	internal sealed class TestValueCatalog : IValueProviderCatalog
	{
		public readonly Dictionary<string, object> Values = new Dictionary<string, object>();

		public IValueProvider<T> Get<T>( string key ) => (IValueProvider<T>)Values[key];

		public bool TryGet<T>( string key, out IValueProvider<T> provider )
		{
			provider = Values.TryGetValue( key, out var value ) ? value as IValueProvider<T> : null;
			return provider != null;
		}
	}

	internal sealed class NoNetworkInterfaces : INetworkInterfaceCatalog
	{
		public IEnumerable<NetworkInterface> GetAllNetworkInterfaces() => Enumerable.Empty<NetworkInterface>();
	}

	internal sealed class DefaultReachability : IServiceConfigurationDiscoverer<ReachabilityDomains>
	{
		public event EventHandler<ValueEventArgs<ReachabilityDomains>> ConfigurationChanged { add { } remove { } }

		public ReachabilityDomains DefaultConfiguration => ReachabilityDomains.Default;

		public Task<ReachabilityDomains> QueryConfigurationAsync( VpnLocation location, CancellationToken cancellationToken ) => Task.FromResult( ReachabilityDomains.Default );
	}

	internal sealed class Online : INetworkConnectivityProvider
	{
		public bool IsConnected => true;

		public bool IsConnectedToInternet => true;

		public Task<bool> WaitForInternetConnection( TimeSpan timeout ) => Task.FromResult( true );
	}

	internal static class TestBackend
	{
		/// <summary>
		/// The backend stand-in, started on a free loopback port. HttpChannel asks urlmon.dll (Windows)
		/// for the system's user agent; Mono has none, so the tests set one.
		/// </summary>
		public static BackendServer Start()
		{
			typeof( HttpHeaderUtility ).GetField( "s_systemUserAgent", BindingFlags.NonPublic | BindingFlags.Static ).SetValue( null, "Velbelor.Tests" );
			var probe = new TcpListener( IPAddress.Loopback, 0 );
			probe.Start();
			var port = ( (IPEndPoint)probe.LocalEndpoint ).Port;
			probe.Stop();
			var server = new BackendServer( port );
			server.Start();
			return server;
		}
	}
}
