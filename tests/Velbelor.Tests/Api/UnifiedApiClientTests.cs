using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using Foundation.Common.Data;
using Foundation.Common.Rpc.Subscription;
using Foundation.Common.Web;
using Foundation.UnifiedApi;
using Foundation.UnifiedApi.Rpc;
using Velbelor.Stubs.Backend;
using Xunit;

namespace Velbelor.Tests.Api
{
	// The API calls the jobs make, through UnifiedApiClient, against the backend stand-in on loopback.
	public sealed class UnifiedApiClientTests : IDisposable
	{
		private readonly BackendServer mServer;
		private readonly ClientMetadata mMetadata;
		private readonly UnifiedApiClient mClient;

		public UnifiedApiClientTests()
		{
			// HttpChannel asks urlmon.dll (Windows) for the system's user agent; Mono has none, so the
			mServer = TestBackend.Start();
			mMetadata = new ClientMetadata { DeviceHash = ValueProvider.Create( "device-hash" ) };
			mClient = new UnifiedApiClient( ValueProvider.Create( mServer.BaseAddress ), mMetadata );
		}

		public void Dispose()
		{
			mClient.Dispose();
			mServer.Dispose();
		}

		[Fact]
		public async Task SignInCarriesTheDeviceAndItsTokenReplacesTheDeviceToken()
		{
			var status = await mClient.SignIn( new SignInInfo { Login = "user@example.com", Password = "secret" } );

			Assert.Equal( "user@example.com", status.Login );
			Assert.Empty( status.Packages );
			var device = mServer.Devices.Last();
			Assert.Equal( ( "device-hash", DeviceInfo.Types.Platform.Windows ), ( device.Hash, device.Platform ) );
			Assert.Equal( new SigninRequest().Resource, mServer.Resources.Last() );

			var token = mMetadata.AuthorizationToken.Value;
			Assert.False( string.IsNullOrEmpty( token ) );
			await mClient.QuerySubscription();
			Assert.Equal( token, mServer.Devices.Last().Token );
		}

		[Fact]
		public async Task AnErrorStatusBecomesTheClientsException()
		{
			var refused = await Assert.ThrowsAsync<UnifiedApiException>( () => mClient.SignIn( new SignInInfo { Login = "not-an-email", Password = "secret" } ) );
			Assert.Equal( (int)ResponseStatus.Types.Errno.ErrWrongUrl, refused.ErrorCode );

			mServer.FailWithHttpStatus = typeof( StatusRequest );
			await Assert.ThrowsAsync<UnifiedApiException>( () => mClient.QuerySubscription() );
		}

		[Fact]
		public async Task SubscriptionIsUnpaidUntilTheAccountIsPremiumAndSignOutLeavesAnAnonymousDevice()
		{
			await mClient.SignIn( new SignInInfo { Login = "paid@example.com", Password = "secret" } );
			Assert.Equal( DeviceLinkStatus.Success, await mClient.LinkDevice( "paid@example.com" ) );
			Assert.Empty( ( await mClient.QuerySubscription() ).Packages );

			mServer.SetPremium( "paid@example.com", true );
			Assert.Equal( PackageId.Premium, ( await mClient.QuerySubscription() ).Packages.Single().Id );
			Assert.Contains( ( await mClient.QuerySubscriptionConfiguration() ).Products, p => p.Id == "monthly" );

			var signedOut = await mClient.SignOut();
			Assert.True( signedOut.IsAnonymous );
			Assert.Empty( signedOut.Packages );
		}

		[Fact]
		public async Task BandwidthVpnAuthenticationAndServiceDiscoveryComeFromTheServer()
		{
			mServer.UsedBytes = 1234;
			var bandwidth = await mClient.QueryBandwidthFor24Hours();
			Assert.Equal( ( 1234L, mServer.DailyLimitBytes ), ( bandwidth.Last24Hours, bandwidth.Status.Limit ) );

			mServer.UsedBytes = mServer.DailyLimitBytes;
			Assert.True( ( await mClient.SubmitBandwidthLimitReached() ).IsLimitReached );

			Assert.StartsWith( "vpn-", await mClient.QueryVpnAuthenticationToken() );
			Assert.Contains( "\"DE\"", await mClient.QueryServiceDiscovery( "DE" ) );
		}
	}
}
