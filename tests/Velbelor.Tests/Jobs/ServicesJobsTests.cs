using System;
using System.Linq;
using System.Threading.Tasks;
using Foundation.Common.Data;
using Foundation.Common.Tracking;
using Foundation.Vpn.BandwidthLimit;
using Prism.Ioc;
using Velbelor.Windows.Interface.Tracking.VL;
using Velbelor.Windows.Sdk;
using Velbelor.Windows.Sdk.Tracking;
using Velbelor.Windows.Sdk.VpnConfiguration;
using Velbelor.Windows.Services.Bandwidth;
using Velbelor.Windows.Services.Subscription;
using Velbelor.Windows.Services.UserSettings;
using Velbelor.Windows.Services.VirtualLocation;
using Velbelor.Windows.Services.VpnOptions;
using Velbelor.Windows.Services.UserIP;
using Xunit;

namespace Velbelor.Tests.Jobs
{
	/// <summary>The jobs of the client's services, as ServicesModule registers them over the SDK's.</summary>
	[Collection( "Client" )]
	public sealed class ServicesJobsTests
	{
		readonly ClientFixture mClient;

		public ServicesJobsTests( ClientFixture client ) => mClient = client;

		[Fact]
		public async Task SubscriptionIsFreeAndOffersTheBackendsProducts()
		{
			var subscriptions = mClient.Container.Resolve<ISubscriptionService>();

			await subscriptions.UpdateSubscriptionConfiguration();
			await subscriptions.UpdateSubscriptionInfo();

			Assert.Equal( UserType.Free, subscriptions.SubscriptionInfo.UserType );
			// "Go premium" opens the page of the one-month plan the subscription screen picks.
			var monthly = subscriptions.AvailableProducts.Single( p => p.DurationMonths == 1 && !p.IsOptionTrial );
			Assert.Equal( new Uri( mClient.Backend.BaseAddress, "purchase/monthly" ), monthly.LinkToWeb );
		}

		[Fact]
		public void SettingsReachTheVpnOptionsTheConnectionIsConfiguredWith()
		{
			var settings = mClient.Container.Resolve<IUserSettingsService>();
			mClient.Container.Resolve<IVpnOptionsInitializer>().Initialize();
			var options = mClient.Container.Resolve<IVelbelorVpnOptions>();
			var before = settings.ExcludeDomains.Value;
			try
			{
				settings.ExcludeDomains.Value = !before;

				Assert.Equal( !before, options.ExcludeDomains.Value );
			}
			finally
			{
				settings.ExcludeDomains.Value = before;
			}
		}

		// SelectVirtualLocationViewModel's pick (its NavigateTo<MainView> is WPF) tracks the choice, then takes it.
		[Fact]
		public async Task ChosenLocationIsTrackedAndKeptForTheConnection()
		{
			var locations = mClient.Container.Resolve<IVirtualLocationService>();
			var before = locations.CurrentLocation;
			try
			{
				var tracking = DataContract.Create<IVirtualLocationSelected>();
				tracking.Location = "DE";
				mClient.Container.Resolve<IMetaEventTracker>().Track( tracking );
				locations.CurrentLocation = locations.AvailableLocations.Single( l => l.Code == "DE" );
				await mClient.Container.Resolve<IEventQueue>().Flush();

				// Tracked under its type's name (it has no event metadata).
				Assert.Contains( mClient.Backend.Records["gpr"], r => r.Contains( "virtual_location_selected" ) && r.Contains( "DE" ) );

				// The value the connect command reads its location from.
				Assert.Equal( "DE", mClient.Container.Resolve<ValueProviderAggregator>().VirtualLocation.Value );
			}
			finally
			{
				locations.CurrentLocation = before;
			}
		}

		[Fact]
		public async Task DailyBandwidthIsTheBackendsUseAndLimit()
		{
			mClient.Backend.UsedBytes = 4096 + Environment.TickCount % 1000;

			// Made here, it reads the day from the backend; made before, it follows the limit service's count of the next query.
			var bandwidth = mClient.Container.Resolve<IDailyBandwidthService>();
			await mClient.Container.Resolve<IBandwidth24HoursService>().QueryBandwidthFor24Hours();
			for( var i = 0; i < 100 && bandwidth.Consumed != mClient.Backend.UsedBytes; i++ )
				await Task.Delay( 50 );

			Assert.Equal( mClient.Backend.UsedBytes, bandwidth.Consumed );
			Assert.Equal( mClient.Backend.DailyLimitBytes, bandwidth.TrafficLimit );
		}

		[Fact]
		public async Task UsersIPComesFromTheLookup()
		{
			var lookup = mClient.Container.Resolve<IUserIPInformationService>();
			var told = new TaskCompletionSource<UserIPInformation>();
			lookup.UserIPInformationChanged += ( s, e ) => told.TrySetResult( e.Value );
			// The service's own first lookup may have ended already, and an unchanged answer raises no event.
			if( !string.IsNullOrEmpty( lookup.UserIPInformation.Query ) )
				told.TrySetResult( lookup.UserIPInformation );

			lookup.Update();

			Assert.Same( told.Task, await Task.WhenAny( told.Task, Task.Delay( 5000 ) ) );
			Assert.Equal( "127.0.0.1", told.Task.Result.Query );
		}
	}
}
