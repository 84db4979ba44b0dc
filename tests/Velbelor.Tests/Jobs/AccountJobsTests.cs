using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Foundation.Common.Rpc.Subscription;
using Foundation.UnifiedApi.Rpc;
using Foundation.Vpn.Api;
using Prism.Ioc;
using Prism.Unity;
using Unity;
using Unity.Resolution;
using Velbelor.Windows.Infrastructure.Navigation;
using Velbelor.Windows.Interface.Trial;
using Velbelor.Windows.Services.Subscription;
using Xunit;

namespace Velbelor.Tests.Jobs
{
	/// <summary>
	/// The account jobs. The sign-in, e-mail verification and sign-out dialogs go through LinkingService,
	/// which takes the dialog service (WPF): its calls are made here on what the client's container holds.
	/// </summary>
	[Collection( "Client" )]
	public sealed class AccountJobsTests
	{
		readonly ClientFixture mClient;

		public AccountJobsTests( ClientFixture client ) => mClient = client;

		IApiClient Api => mClient.Container.Resolve<IApiClient>();

		ISubscriptionService Subscriptions => mClient.Container.Resolve<ISubscriptionService>();

		/// <summary>The user opens the link of the e-mail the device link sent: the stand-in's GET route.</summary>
		void OpenEmailLink( string email )
		{
			using( var web = new WebClient() )
				web.DownloadString( new Uri( mClient.Backend.BaseAddress, "confirm-link?email=" + Uri.EscapeDataString( email ) ) );
		}

		[Fact]
		public async Task SignInLinksTheDeviceToTheAccountOnceTheEmailIsConfirmed()
		{
			const string email = "signin@example.com";
			var user = mClient.Container.Resolve<IUserService>();
			mClient.Backend.SetPremium( email, true );
			try
			{
				// LinkingService.LinkDevice: accepted, so it sets WaitingForConfirmation and refreshes the subscription.
				Assert.Equal( DeviceLinkStatus.Success, await Api.LinkDevice( email ) );
				await Subscriptions.UpdateSubscriptionInfo();
				Assert.Equal( string.Empty, Subscriptions.SubscriptionInfo.Email );

				OpenEmailLink( email );
				await Subscriptions.UpdateSubscriptionInfo();

				// The account's e-mail and its paid type: both set the linking status Confirmed.
				Assert.Equal( email, Subscriptions.SubscriptionInfo.Email );
				Assert.Equal( UserType.Premium, user.UserType );
				Assert.Equal( 1, Subscriptions.SubscriptionInfo.LinkedDevices );
			}
			finally
			{
				mClient.Backend.SetPremium( email, false );
				await Api.SignOut();
				await Subscriptions.UpdateSubscriptionInfo();
			}
		}

		[Fact]
		public async Task SignOutLeavesAnAnonymousFreeUser()
		{
			const string email = "signout@example.com";
			var user = mClient.Container.Resolve<IUserService>();
			await Api.LinkDevice( email );
			OpenEmailLink( email );
			await Subscriptions.UpdateSubscriptionInfo();
			Assert.True( user.SignedIn );

			// LinkingService.UnlinkDevice clears the account only when the backend answers anonymous.
			Assert.True( ( await Api.SignOut() ).IsAnonymous );
			await Subscriptions.UpdateSubscriptionInfo();

			Assert.Equal( UserType.Free, Subscriptions.SubscriptionInfo.UserType );
			Assert.Equal( string.Empty, Subscriptions.SubscriptionInfo.Email );
			Assert.False( user.SignedIn );
		}

		[Fact]
		public async Task ResendingTheVerificationEmailLinksTheDeviceAgainAtTheBackend()
		{
			const string email = "resend@example.com";
			var link = new BNLinkRequest().Resource;
			await Api.LinkDevice( email );
			var sent = mClient.Backend.Resources.Count( r => r == link );

			// EmailVerificationDialogViewModel's resend: LinkingService.LinkDevice with the e-mail again.
			Assert.Equal( DeviceLinkStatus.Success, await Api.LinkDevice( email ) );

			Assert.Equal( sent + 1, mClient.Backend.Resources.Count( r => r == link ) );
		}

		[Fact]
		public async Task TrialIsOfferedToTheUnpaidUserWithTheBackendsTrialPage()
		{
			// The controller InterfaceModule registers for ITrialController (that module's views are WPF), with
			// a navigation that only records: the registered one holds the region manager, a WPF type.
			var trial = ( (IContainerExtension)mClient.Container ).GetContainer().Resolve<TrialController>( new DependencyOverride<INavigationService>( new InterfaceJobsTests.Navigation() ) );
			await Subscriptions.UpdateSubscriptionConfiguration();
			await Subscriptions.UpdateSubscriptionInfo();

			Assert.True( trial.NeedToShow() );
			// The page the trial screen's "start trial" opens.
			Assert.Equal( new Uri( mClient.Backend.BaseAddress, "purchase/monthlytrial" ), Subscriptions.AvailableProducts.First( p => p.IsOptionTrial ).LinkToWeb );
		}
	}
}
