using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using Foundation.Common.Data;
using Foundation.Common.Web;
using Foundation.ServiceDiscovery;
using Foundation.UnifiedApi;
using Velbelor.Stubs.Backend;
using System.Runtime.Serialization;
using Foundation.Vpn;
using Foundation.Vpn.Internal;
using Foundation.Vpn.ServiceDiscovery;
using Foundation.Vpn.ServiceDiscovery.Internal.Providers;
using Foundation.Vpn.ServiceDiscovery.Util;
using Microsoft.Extensions.Logging.Abstractions;
using Newtonsoft.Json.Linq;
using UY3BiEArlp6B4GPt9k;
using Xunit;

namespace Velbelor.Tests.Vpn
{
	public class VpnStateTests
	{
		[Fact]
		public void StateManagerTellsEachTransitionOnceAndNotARepeatedState()
		{
			var manager = new VpnStateManager( NullLogger<VpnStateManager>.Instance );
			var seen = new List<VpnState>();
			manager.StateChanged += ( s, e ) => seen.Add( e.Value );

			manager.State = VpnState.Connecting;
			manager.State = VpnState.Connecting;
			manager.State = VpnState.Connected;
			manager.State = VpnState.Disconnecting;
			manager.State = VpnState.Disconnected;

			Assert.Equal( new[] { VpnState.Connecting, VpnState.Connected, VpnState.Disconnecting, VpnState.Disconnected }, seen.ToArray() );
			Assert.Equal( VpnState.Disconnected, manager.State );
		}
	}

	public class ServiceDiscoveryTests
	{
		static readonly string Params = nCP5vtxT3QjsSeuiK3.xuCtsHmOK( 6804 );
		static readonly string Resources = nCP5vtxT3QjsSeuiK3.xuCtsHmOK( 6962 );

		[Fact]
		public void DocumentTakesSectionsWithParametersAndSkipsTheRest()
		{
			var sections = new JObject
			{
				["servers"] = new JObject { [Params] = new JObject { ["country"] = "DE" }, [Resources] = new JObject { ["port"] = 443 } },
				["noParams"] = new JObject { [Resources] = new JObject() },
				["notAnObject"] = 5,
			};

			var parsed = ServiceDiscoveryDocument.EnumerateSections( sections ).ToList();

			var section = Assert.Single( parsed );
			Assert.Equal( "servers", section.Metadata.Key );
			Assert.Equal( "DE", (string)section.Metadata.Token["country"] );
			Assert.Equal( 443, (int)section.Value["port"] );
			Assert.True( section.Metadata.ExpiresAt > DateTimeOffset.UtcNow );
			Assert.True( ServiceDiscoveryDocument.TryGetSection( sections, "SERVERS", out _ ) );
			Assert.False( ServiceDiscoveryDocument.TryGetSection( sections, "noParams", out _ ) );
		}

		[Fact]
		public void SectionIsFoundByKeyAndABadValueIsASerializationError()
		{
			var good = new Section( SectionMetadata.Create( "Ports" ), new JObject { ["Tcp"] = 443 } );
			var bad = new Section( SectionMetadata.Create( "Bad" ), new JValue( "text" ) );
			var all = new[] { good, bad };

			Assert.Same( good, all.Find( "ports" ) );
			Assert.Null( all.Find( "missing" ) );
			Assert.Equal( 443, good.ExtractValue<Dictionary<string, int>>()["Tcp"] );
			Assert.Throws<SerializationException>( () => bad.ExtractValue<Dictionary<string, int>>() );
		}
	}

	public sealed class SdManagerTests : IDisposable
	{
		private readonly BackendServer mServer;
		private readonly UnifiedApiClient mClient;

		public SdManagerTests()
		{
			mServer = TestBackend.Start();
			mClient = new UnifiedApiClient( ValueProvider.Create( mServer.BaseAddress ), new ClientMetadata { DeviceHash = ValueProvider.Create( "device-hash" ) } );
		}

		public void Dispose()
		{
			mClient.Dispose();
			mServer.Dispose();
		}

		[Fact]
		public async Task UpdateMakesTheAnswerTheCountrysSdAndTellsTheNewProfile()
		{
			var manager = new SdManager( mClient, new Uri( "http://127.0.0.1:1/" ), new List<Uri>() );
			DiscoveryProfile told = null;
			manager.SdChanged += ( s, e ) => told = e.Value;

			var sd = await manager.Update( "DE" );

			Assert.Same( sd, told );
			Assert.Same( sd, manager.CurrentSd );
			Assert.Equal( "DE", (string)sd.HydraSDByCountry["DE"]["country"] );
			Assert.Contains( "DE", sd.Countries );
			Assert.Matches( "^[0-9a-f]{32}$", manager.SdContentHash );
		}
	}
}
