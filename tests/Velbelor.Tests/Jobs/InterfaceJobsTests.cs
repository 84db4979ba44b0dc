using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Common.Tracking;
using Foundation.Vpn.Auto.Connect;
using Foundation.Vpn.BandwidthLimit;
using Foundation.Vpn.Firewall;
using Foundation.Vpn.Sdk;
using Prism.Events;
using Prism.Ioc;
using Prism.Regions;
using Prism.Unity;
using Unity;
using Velbelor.Windows.Infrastructure.Events;
using Velbelor.Windows.Infrastructure.Navigation;
using Velbelor.Windows.Interface.CustomProtocol;
using Velbelor.Windows.Interface.LaunchStrategy;
using Velbelor.Windows.Interface.Tracking;
using Velbelor.Windows.Interface.Trial;
using Velbelor.Windows.Interface.ViewModels;
using Velbelor.Windows.Sdk;
using Velbelor.Windows.Sdk.VpnConfiguration;
using Velbelor.Windows.Services.ApplicationSettings;
using Velbelor.Windows.Services.Bandwidth;
using Velbelor.Windows.Services.Browser;
using Velbelor.Windows.Services.FirstRun;
using Velbelor.Windows.Services.PrivacyPolicyUpdate;
using Velbelor.Windows.Services.Subscription;
using Velbelor.Windows.Services.Support;
using Velbelor.Windows.Services.UserIP;
using Velbelor.Windows.Services.VpnOptions;
using Xunit;

namespace Velbelor.Tests.Jobs
{
	/// <summary>
	/// The jobs of the client's screens, their view models resolved as the views get them (Unity property
	/// injection) from the client's container. Only what ends in WPF is replaced: the browser (its error
	/// dialog takes IDialogService), the navigation (Prism's region manager) and the support service over
	/// that browser.
	/// </summary>
	[Collection( "Client" )]
	public sealed class InterfaceJobsTests
	{
		readonly ClientFixture mClient;
		readonly IUnityContainer mScreens;
		readonly Browser mBrowser = new Browser();
		readonly Navigation mNavigation = new Navigation();

		public InterfaceJobsTests( ClientFixture client )
		{
			mClient  = client;
			mScreens = ((IContainerExtension)client.Container).GetContainer().CreateChildContainer();
			mScreens.RegisterInstance<IBrowserService>( mBrowser );
			mScreens.RegisterInstance<INavigationService>( mNavigation );
			mScreens.RegisterInstance<ISupportService>( new SupportService( mBrowser, Resolve<IProductInstance>(), Resolve<IUserIPInformationService>() ) );
			// As InterfaceModule registers it.
			mScreens.RegisterSingleton<ITrialController, TrialController>();
		}

		T Resolve<T>() => mClient.Container.Resolve<T>();

		[Fact]
		public async Task LinkHandedToTheRunningCopyRefreshesTheSubscriptionAndShowsTheWindow()
		{
			// MainViewModel, the links' handler, takes IDialogService: it is built with the services the link uses.
			var main = new MainViewModel { EventAggregator = Resolve<IEventAggregator>(), SubscriptionService = Resolve<ISubscriptionService>(), SettingsService = Resolve<IApplicationSettingsService>(), EventTracker = Resolve<IMetaEventTracker>() };
			var handler = (ValueEventHandler<Uri>)Delegate.CreateDelegate( typeof( ValueEventHandler<Uri> ), main, "OnUriArrived" );
			var shown = new TaskCompletionSource<bool>();
			main.EventAggregator.GetEvent<OpenMainWindowEvent>().Subscribe( () => shown.TrySetResult( true ) );
			main.SettingsService.PurchaseScreen.Value = "Onboarding Screen";
			// The client's first query of the account has ended (a link arriving during a query is not queried again).
			var max = mClient.Backend.DevicesMax;
			for( var i = 0; i < 50 && main.SubscriptionService.SubscriptionInfo.MaxDevices != max; i++ )
				await Task.WhenAll( main.SubscriptionService.UpdateSubscriptionInfo(), Task.Delay( 100 ) );
			mClient.Backend.DevicesMax = 3;
			try
			{
				new UriHandler().HandleUri( new Uri( "velbelor://check-status?reason=purchase" ) );

				Assert.Same( shown.Task, await Task.WhenAny( shown.Task, Task.Delay( 5000 ) ) );
				Assert.Equal( 3, main.SubscriptionService.SubscriptionInfo.MaxDevices );
				Assert.Equal( string.Empty, main.SettingsService.PurchaseScreen.Value );
			}
			finally
			{
				UriHandler.UriArrived -= handler;
				mClient.Backend.DevicesMax = max;
				await main.SubscriptionService.UpdateSubscriptionInfo();
			}
		}

		// Its items navigate to the view types (SettingsView, AboutView, …) and OnNavigatedTo names the sign-in
		// dialog's: WPF controls. The menu follows the account as the subscription service reports it.
		[Fact]
		public async Task MenuShowsTheAccountOfTheBackend()
		{
			// MenuViewModel takes IDialogService (its sign-in dialog): it is built with the services the menu uses.
			var subscriptions = Resolve<ISubscriptionService>();
			var menu = new MenuViewModel { SubscriptionService = subscriptions };
			// What its Initialize subscribes (and the test takes back).
			var handler = (ValueEventHandler<SubscriptionInfo>)Delegate.CreateDelegate( typeof( ValueEventHandler<SubscriptionInfo> ), menu, "SubscriptionServiceOnSubscriptionInfoChanged" );
			subscriptions.SubscriptionInfoChanged += handler;
			try
			{
				for( var i = 0; i < 50 && menu.MaxDevices == 0; i++ )
					await Task.WhenAll( subscriptions.UpdateSubscriptionInfo(), Task.Delay( 100 ) );
				Assert.Equal( UserType.Free, menu.UserType );
				// This device, of the stand-in's own maximum.
				Assert.Equal( ( 1, mClient.Backend.DevicesMax ), ( menu.LinkedDevices, menu.MaxDevices ) );
			}
			finally
			{
				subscriptions.SubscriptionInfoChanged -= handler;
			}
		}

		[Fact]
		public void AboutShowsTheProductVersionAndOpensThePrivacyPolicy()
		{
			var about = mScreens.Resolve<AboutViewModel>();

			Assert.Equal( Resolve<IProductInstance>().Version.ToString(), about.Version );
			about.ShowPrivacyPolicyCommand.Execute( new UIEventDescription() );
			Assert.Equal( "/privacy-policy", mBrowser.Last.AbsolutePath );
		}

		[Fact]
		public void ContactUsOpensTheSupportAddressOfTheSettings()
		{
			mScreens.Resolve<ContactUsViewModel>().SupportCommand.Execute( new UIEventDescription() );

			// The test settings point the support address at the stand-in.
			Assert.Equal( new Uri( mClient.Backend.BaseAddress, "support/" ), mBrowser.Last );
		}

		[Fact]
		public void LeavingAboutContactUsAndOnboardingGoesOnWithTheNotesOfTheNavigation()
		{
			mScreens.RegisterInstance( LaunchChain( Resolve<IPrivacyPolicyUpdateService>() ) );
			foreach( INavigationAware screen in new object[] { mScreens.Resolve<AboutViewModel>(), mScreens.Resolve<ContactUsViewModel>(), mScreens.Resolve<OnboardingViewModel>() } )
			{
				// The navigation that leaves the screen already carries its notes, as NavigateTo and the journal give them.
				var parameters = new NavigationParameters { { "notes", "Menu screen" } };
				screen.OnNavigatedFrom( new NavigationContext( parameters ) );
				Assert.Equal( "Menu screen", parameters["notes"] );
			}
		}

		[Fact]
		public async Task FirstRunShowsOnboardingAndTheStoredMarkSkipsItNextTime()
		{
			var settings = Resolve<IApplicationSettingsService>();
			var before = settings.OnboardingShown.Value;
			try
			{
				settings.OnboardingShown.Value = false;
				LaunchChain( Resolve<IPrivacyPolicyUpdateService>() ).Execute();
				Assert.Equal( "OnboardingView", mNavigation.Targets.Last() );

				// The next start reads the mark from the client's storage.
				Assert.True( new ApplicationSettingsService( Resolve<IDataContainer>() ).OnboardingShown.Value );
				LaunchChain( Resolve<IPrivacyPolicyUpdateService>() ).Execute();
				Assert.True( SpinWait.SpinUntil( () => mNavigation.Targets.Last() == "MainView", 5000 ) );

				// Its screen's trial button opens the backend's trial offer and goes on with the start.
				await Resolve<ISubscriptionService>().UpdateSubscriptionConfiguration();
				mScreens.RegisterInstance( LaunchChain( Resolve<IPrivacyPolicyUpdateService>() ) );
				var onboarding = mScreens.Resolve<OnboardingViewModel>();
				onboarding.OnNavigatedTo( new NavigationContext( null ) );
				onboarding.StartTrialCommand.Execute( new UIEventDescription() );
				Assert.Equal( new Uri( mClient.Backend.BaseAddress, "purchase/monthlytrial" ), mBrowser.Last );
				Assert.Equal( "Onboarding Screen", settings.PurchaseScreen.Value );
			}
			finally
			{
				settings.PurchaseScreen.Value = string.Empty;
				settings.OnboardingShown.Value = before;
			}
		}

		[Fact]
		public void PolicyUpdateOfTheBackendIsShownOnceOnTheFirstRunAfterAnUpdate()
		{
			var now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			mClient.Backend.Experiments["privacy_policy_update"] = "{\"enable_popup_timestamp\":" + (now - 1) + ",\"policy_effective_timestamp\":" + (now + 86400) + "}";
			var onboarded = Resolve<IApplicationSettingsService>().OnboardingShown;
			var before = onboarded.Value;
			try
			{
				onboarded.Value = true;
				// The installer's marker file (CommonApplicationData) tells the first run after an update.
				var policy = new PrivacyPolicyUpdateService( Resolve<IDataContainer>(), new UpdatedRun(), Resolve<ISubscriptionServiceInternal>() );
				LaunchChain( policy ).Execute();
				Assert.True( SpinWait.SpinUntil( () => mNavigation.Targets.LastOrDefault() == "PrivacyPolicyUpdateView", 5000 ) );

				// Its view model marks it shown when navigated to; the next start goes on to the main view.
				new PrivacyPolicyUpdateViewModel( LaunchChain( policy ), policy ) { EventTracker = Resolve<IMetaEventTracker>() }.OnNavigatedTo( new NavigationContext( null ) );
				LaunchChain( policy ).Execute();
				Assert.True( SpinWait.SpinUntil( () => mNavigation.Targets.Last() == "MainView", 5000 ) );
			}
			finally
			{
				mClient.Backend.Experiments.TryRemove( "privacy_policy_update", out _ );
				onboarded.Value = before;
			}
		}

		[Fact]
		public void PolicyUpdateScreenShowsTheEffectiveDateOfTheBackendOnceLoaded()
		{
			var effective = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 86400;
			mClient.Backend.Experiments["privacy_policy_update"] = "{\"enable_popup_timestamp\":0,\"policy_effective_timestamp\":" + effective + "}";
			try
			{
				// The query waits until the screen is bound, as the view binds it before the backend answers.
				var run = new GatedRun();
				var policy = new PrivacyPolicyUpdateService( Resolve<IDataContainer>(), run, Resolve<ISubscriptionServiceInternal>() );
				var screen = new PrivacyPolicyUpdateViewModel( LaunchChain( policy ), policy );
				var shown = new ManualResetEventSlim();
				screen.PropertyChanged += ( s, e ) => { if( e.PropertyName == nameof( screen.EffectiveDate ) ) shown.Set(); };
				run.Open.Set();

				Assert.True( shown.Wait( 5000 ) );
				Assert.Equal( DateTimeOffset.FromUnixTimeSeconds( effective ), screen.EffectiveDate );
			}
			finally
			{
				mClient.Backend.Experiments.TryRemove( "privacy_policy_update", out _ );
			}
		}

		// BandwidthLimitDialogViewModel (its brushes) and MainViewModel's IDialogService, which shows it, are WPF:
		// the job is followed to the states MainViewModel shows the dialog for (half used, limit reached, data back).
		[Fact]
		public async Task BackendsReachedLimitAndItsResetGiveTheStatesOfTheLimitDialog()
		{
			var bandwidth = Resolve<IBandwidthService>();
			var daily = Resolve<IDailyBandwidthService>();
			// Their first queries, started as they are made, go before this one through the 24-hour service's lock.
			await Resolve<IBandwidth24HoursService>().QueryBandwidthFor24Hours();
			var states = new List<BandwidthLimitState>();
			ValueEventHandler<BandwidthLimitState> changed = ( s, e ) => { lock( states ) states.Add( e.Value ); };
			var blocked = new TaskCompletionSource<bool>();
			ValueEventHandler<BandwidthNotificationData> notified = ( s, e ) => { if( e.Value.NotificationType == BandwidthNotificationType.BandwidthBlocked ) blocked.TrySetResult( true ); };
			Assert.True( SpinWait.SpinUntil( () => bandwidth.BandwidthLimitState == BandwidthLimitState.Limited, 5000 ) );
			bandwidth.BandwidthLimitStateChanged += changed;
			Resolve<IBandwidthEvents>().BandwidthNotification += notified;
			try
			{
				mClient.Backend.ResetSeconds = 1;
				// Past half of the day's limit the limit service warns at 50 %, and the day's used data follows its count.
				mClient.Backend.UsedBytes = mClient.Backend.DailyLimitBytes * 6 / 10;
				await Resolve<IBandwidth24HoursService>().QueryBandwidthFor24Hours();
				Assert.True( SpinWait.SpinUntil( () => bandwidth.BandwidthLimitState == BandwidthLimitState.Reached50Limit, 15000 ) );
				Assert.Equal( mClient.Backend.UsedBytes, daily.Consumed );

				mClient.Backend.UsedBytes = mClient.Backend.DailyLimitBytes;
				await Resolve<IBandwidth24HoursService>().QueryBandwidthFor24Hours();
				// The limit service (019), on by the stand-in's bandwidth section, tells of the block once it has
				// gone through what it was told before (it waits two seconds after each change of the VPN's traffic).
				Assert.Same( blocked.Task, await Task.WhenAny( blocked.Task, Task.Delay( 15000 ) ) );
				Assert.Equal( BandwidthLimitState.Reached100Limit, bandwidth.BandwidthLimitState );

				mClient.Backend.UsedBytes = 0;
				Assert.True( SpinWait.SpinUntil( () => bandwidth.BandwidthLimitState == BandwidthLimitState.Limited, 5000 ) );
				Assert.Equal( new[] { BandwidthLimitState.Reached50Limit, BandwidthLimitState.Reached100Limit, BandwidthLimitState.Limited }, states.ToArray() );
			}
			finally
			{
				Resolve<IBandwidthEvents>().BandwidthNotification -= notified;
				bandwidth.BandwidthLimitStateChanged -= changed;
				mClient.Backend.UsedBytes = 0;
				mClient.Backend.ResetSeconds = 86400;
			}
		}

		[Fact]
		public void SettingsSwitchesReachTheVpnSdk()
		{
			var settings = mScreens.Resolve<SettingsViewModel>();
			Resolve<IVpnOptionsInitializer>().Initialize();
			bool reconnect = settings.ReconnectAutomatically, leak = settings.PreventIPLeak, hotspots = settings.UnsafeWiFiHotspots, killSwitch = settings.KillSwitch;
			try
			{
				settings.ReconnectAutomatically = !reconnect;
				settings.PreventIPLeak          = !leak;
				settings.UnsafeWiFiHotspots     = !hotspots;
				settings.KillSwitch             = true;

				Assert.Equal( !reconnect, (bool)Resolve<ValueProviderAggregator>().ReconnectAutomatically.Value );
				Assert.Equal( !leak, Resolve<IVelbelorVpnOptions>().PreventIPLeaks.Value );
				Assert.Equal( !hotspots, Resolve<IAutoConnectPropertiesProvider>().TurnOnForUnsafeHotspots );
				// The value the VPN commands read and the firewall's kill switch (no filters, Windows-only, until a connection breaks).
				Assert.True( Resolve<ValueProviderAggregator>().KillSwitchEnabled.Value );
				Assert.True( Resolve<IFirewall>().KillSwitch );
			}
			finally
			{
				settings.ReconnectAutomatically = reconnect;
				settings.PreventIPLeak          = leak;
				settings.UnsafeWiFiHotspots     = hotspots;
				settings.KillSwitch             = killSwitch;
			}
		}

		/// <summary>The launch chain as InterfaceModule registers it: onboarding, privacy-policy update, main view.</summary>
		IApplicationLaunchStrategy LaunchChain( IPrivacyPolicyUpdateService policy )
			=> new OnboardingLaunchStrategy( new PrivacyPolicyUpdateLaunchStrategy( new DefaultApplicationLaunchStrategy( mNavigation ), mNavigation, policy ), mNavigation, Resolve<IApplicationSettingsService>() );

		sealed class Browser : IBrowserService
		{
			public Uri Last;
			public void OpenUrl( Uri url ) => Last = url;
		}

		internal sealed class Navigation : INavigationService
		{
			public readonly List<string> Targets = new List<string>();
			public event ValueEventHandler<NavigationFailedEventParameters> NavigationFailed { add { } remove { } }
			public void Navigate( string region, string target, NavigationParameters parameters = null ) { lock( Targets ) Targets.Add( target ); }
			public bool CanNavigateTo( string region ) => true;
			public void GoBack( string region ) { }
		}

		sealed class UpdatedRun : IFirstRunService
		{
			public bool FirstRun => false;
			public bool FirstRunAfterUpdate => true;
		}

		sealed class GatedRun : IFirstRunService
		{
			public readonly ManualResetEventSlim Open = new ManualResetEventSlim();
			public bool FirstRun => false;
			public bool FirstRunAfterUpdate { get { Open.Wait( 5000 ); return true; } }
		}
	}
}
