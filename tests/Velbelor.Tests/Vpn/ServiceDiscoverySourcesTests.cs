using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Common.Data.Persistence;
using Foundation.Common.Events;
using Foundation.Common.Rpc.Subscription;
using Foundation.Common.Tracking;
using Foundation.Common.Web;
using Foundation.Composition;
using Foundation.Premium;
using Foundation.Vpn;
using Foundation.Vpn.Networking;
using Foundation.Vpn.Sdk;
using Foundation.Vpn.ServiceDiscovery;
using Foundation.Vpn.ServiceDiscovery.Internal.Providers.Cache;
using Foundation.Vpn.ServiceDiscovery.LatencyChecker;
using Foundation.Vpn.ServiceDiscovery.VirtualLocations;
using Newtonsoft.Json.Linq;
using Velbelor.Stubs.Backend;
using Xunit;

namespace Velbelor.Tests.Vpn
{
	public sealed class ServiceDiscoverySourcesTests : IDisposable
	{
		private readonly BackendServer mServer;

		public ServiceDiscoverySourcesTests()
		{
			typeof( HttpHeaderUtility ).GetField( "s_systemUserAgent", BindingFlags.NonPublic | BindingFlags.Static ).SetValue( null, "Velbelor.Tests" );
			// Under Mono, System.Web (HttpUtility, as other code under test uses it) puts its own
			// configuration system in place, which reads no App.config; the client's is put back.
			var configSystem = typeof( ConfigurationManager ).GetField( "configSystem", BindingFlags.NonPublic | BindingFlags.Static );
			if( configSystem?.GetValue( null )?.GetType().Name == "HttpConfigurationSystem" )
				configSystem.SetValue( null, Activator.CreateInstance( typeof( ConfigurationManager ).Assembly.GetType( "System.Configuration.ClientConfigurationSystem" ), true ) );
			// The port of the setting ServiceDiscoveryUrl (App.config).
			mServer = new BackendServer( new Uri( ConfigurationManager.AppSettings["ServiceDiscoveryUrl"] ).Port );
			mServer.Start();
		}

		public void Dispose() => mServer.Dispose();

		[Fact]
		public async Task VirtualLocationsComeFromTheBackendAndThenFromTheCache()
		{
			var discoverer = Registry().GetInstance<IServiceConfigurationDiscoverer<VirtualLocationsSettings>>();
			var told = new TaskCompletionSource<VirtualLocationsSettings>();
			discoverer.ConfigurationChanged += ( s, e ) => told.TrySetResult( e.Value );

			var first = await discoverer.QueryConfigurationAsync( VpnLocation.Any, CancellationToken.None );
			// The arrived sections are told to the discoverers too.
			Assert.Same( told.Task, await Task.WhenAny( told.Task, Task.Delay( 5000 ) ) );
			Assert.Equal( "us", told.Task.Result.Locations.First().Code );
			mServer.DiscoverySections["virtual_locations"] = JToken.Parse( "{'location_list':[{'code':'fr','available':true}]}" );
			var second = await discoverer.QueryConfigurationAsync( VpnLocation.Any, CancellationToken.None );

			Assert.Equal( new[] { "us", "de", "uk" }, first.Locations.Select( l => l.Code ) );
			Assert.Equal( "usnyc", first.Locations.First().Children.Single().Code );
			Assert.False( first.Locations.Last().IsAvailable );
			// The section is still fresh, so the second answer is the cached one.
			Assert.Equal( new[] { "us", "de", "uk" }, second.Locations.Select( l => l.Code ) );
		}

		[Fact]
		public async Task WithoutTheBackendTheEmbeddedLocationsAndDefaultsAreUsed()
		{
			mServer.DiscoveryFails = true;
			var registry = Registry();

			var locations = await registry.GetInstance<IServiceConfigurationDiscoverer<VirtualLocationsSettings>>().QueryConfigurationAsync( VpnLocation.Any, CancellationToken.None );
			var latency = await registry.GetInstance<IServiceConfigurationDiscoverer<LatencyCheckerSettings>>().QueryConfigurationAsync( VpnLocation.Any, CancellationToken.None );

			// The embedded locations, codes upper-cased as VpnLocation keeps them.
			var au = locations.Locations.Single( l => l.Code == "AU" );
			Assert.Contains( "AUDEL", au.Children.Select( c => c.Code ) );
			Assert.Contains( locations.Locations, l => l.Code == "UK" && l.Children.Single().Code == "UKCVT" );
			Assert.Same( LatencyCheckerSettings.Default, latency );
		}

		[Fact]
		public async Task ASectionThatMissesARequiredValueGivesTheDefaults()
		{
			mServer.DiscoverySections["latency"] = JToken.Parse( "{'enabled':false}" );
			// Newtonsoft.Json works out a type's required members on its first use without a lock, so a second thread in that moment skips the check: read the type once here first.
			var incomplete = new Section( SectionMetadata.Create( "latency", new JObject() ), mServer.DiscoverySections["latency"] );
			Assert.Throws<SerializationException>( () => incomplete.ExtractValue<LatencyCheckerSettings>() );

			var latency = await Registry().GetInstance<IServiceConfigurationDiscoverer<LatencyCheckerSettings>>().QueryConfigurationAsync( VpnLocation.Any, CancellationToken.None );

			Assert.Same( LatencyCheckerSettings.Default, latency );
		}

		[Fact]
		public void CacheKeepsSectionsPerLocationAcrossInstances()
		{
			var container = new MemoryDataContainer();
			var section = new Section( SectionMetadata.Create( "virtual_locations", new JObject { ["id"] = "1" } ), new JObject { ["location_list"] = new JArray() } );
			section.Metadata.ExpiresAt = DateTimeOffset.UtcNow.AddMinutes( 5 );
			Cache( container ).TryGetForLocation( new VpnLocation( "de" ), out var de );
			de.UpdateObject( "key", section );

			Assert.True( Cache( container ).TryGetForLocation( new VpnLocation( "de" ), out var again ) );
			Assert.True( again.TryGetObject( "key", out Section read ) );
			Assert.Equal( "1", (string)read.Metadata.Token["id"] );
			Assert.True( read.Metadata.ExpiresAt > DateTimeOffset.UtcNow );
			Assert.Equal( JTokenType.Array, read.Value["location_list"].Type );
			Assert.True( Cache( container ).TryGetForLocation( new VpnLocation( "us" ), out var us ) );
			Assert.False( us.TryGetObject( "key", out Section _ ) );
		}

		[Fact]
		public void ItemsScheduledWhileTheirLocationIsQueriedAreQueriedAtTheNextDiversion()
		{
			var source = new Source();
			var network = new Diversion();
			var scheduler = new DiscoveryScheduler { NetworkStateAwareness = network, ServiceRegistry = new SourceRegistry( source ) };
			scheduler.Initialize();
			var de = new VpnLocation( "de" );
			scheduler.Schedule( de, new[] { SectionMetadata.Create( "servers" ) } );

			network.Divert();
			Assert.True( source.Queries.TryTake( out _, 5000 ) );
			scheduler.Schedule( de, new[] { SectionMetadata.Create( "latency" ) } );
			source.Answer.SetResult( new List<Section>() );
			network.Divert();

			Assert.True( source.Queries.TryTake( out var next, 5000 ) );
			Assert.Contains( "latency", next.Select( m => m.Key ) );
			scheduler.Dispose();
		}

		private sealed class Source : IServiceDiscoverySource
		{
			public readonly BlockingCollection<IReadOnlyCollection<SectionMetadata>> Queries = new BlockingCollection<IReadOnlyCollection<SectionMetadata>>();
			public readonly TaskCompletionSource<ICollection<Section>> Answer = new TaskCompletionSource<ICollection<Section>>();

			public Task<ICollection<Section>> QuerySections( VpnLocation virtualLocation, IReadOnlyCollection<SectionMetadata> items, CancellationToken cancellationToken )
			{
				Queries.Add( items );
				return Answer.Task;
			}
		}

		private sealed class SourceRegistry : IServiceRegistry
		{
			private readonly IServiceDiscoverySource mSource;
			public SourceRegistry( IServiceDiscoverySource source ) => mSource = source;
			public T GetInstance<T>() => (T)mSource;
			public object GetInstance( Type serviceType ) => mSource;
			public void Dispose() { }
			public ValueTask DisposeAsync() => default;
		}

		private sealed class Diversion : INetworkStateAwareness
		{
			public event ValueEventHandler<bool> IsTrafficDivertedChanged;
			public bool IsTrafficDiverted => true;
			public void Divert() => IsTrafficDivertedChanged?.Invoke( this, new ValueEventArgs<bool>( true ) );
		}

		private static ServiceDiscoveryCache Cache( MemoryDataContainer container )
		{
			var cache = new ServiceDiscoveryCache { DataContainer = container };
			cache.Initialize();
			return cache;
		}

		private static IServiceRegistry Registry()
		{
			return new ServiceRegistryBuilder( new Product() ).Initialize().RegisterBasicServices()
				.RegisterRootDataContainer( new MemoryDataContainer() )
				.AddToRegistry( ServiceModule.Create( r =>
				{
					r.RegisterSingleton<INetworkStateAwareness, Network>();
					r.RegisterSingleton<IMetaEventTracker, Tracker>();
					r.RegisterSingleton<IUserStatus, User>();
					r.RegisterSingleton<IEventBus, EventBus>();
				} ) )
				.AddToRegistry( new ServiceDiscoveryModule() )
				.Build();
		}

		private sealed class Product : IProductInstance
		{
			public string FullImageName => "test.exe";
			public string DisplayName => "Test";
			public string PrimaryCanonicalName => "Test";
			public ICollection<string> AlternativeCanonicalNames => new[] { "Test" };
			public string Brand => "Test";
			public Version Version => new Version( 1, 0, 0 );
			public int Release => 1;
			public string PackageId => "test";
			public IValueProvider<string> Channel => null;
			public IValueProvider<string> ServiceDiscoveryChannel => null;
			public IValueProvider<string> Tag => null;
			public IValueProvider<string> DeviceHash => ValueProvider.Create( "device-hash" );
		}

		private sealed class Network : INetworkStateAwareness
		{
			public event ValueEventHandler<bool> IsTrafficDivertedChanged { add { } remove { } }
			public bool IsTrafficDiverted => false;
		}

		private sealed class Tracker : IMetaEventTracker
		{
			public void Track<TEvent>( TEvent metaEvent ) where TEvent : class, IMetaEvent<TEvent> { }
			public Task TrackAsync<TEvent>( TEvent metaEvent ) where TEvent : class, IMetaEvent<TEvent> => Task.CompletedTask;
		}

		private sealed class User : IUserStatus
		{
			public event EventHandler StatusChanged { add { } remove { } }
			public IValueProvider<SubscriptionStatus> Subscription => null;
			public bool IsPremium => false;
			public bool IsLifetime => false;
			public bool IsBusiness => false;
			public bool IsAnonymous => true;
		}
	}
}
