using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Common.Data.Persistence;
using Foundation.Common.Tracking;
using Foundation.Vpn;
using Prism.Events;
using Prism.Regions;
using Velbelor.Windows.Infrastructure.Events;
using Velbelor.Windows.Infrastructure.Navigation;
using Velbelor.Windows.Interface.CustomProtocol;
using Velbelor.Windows.Interface.Trial;
using Velbelor.Windows.Interface.ViewModels;
using Velbelor.Windows.Interface.ViewModels.Dialogs;
using Velbelor.Windows.Interface.ViewModels.Enums;
using Velbelor.Windows.Services.Analytics;
using Velbelor.Windows.Services.ApplicationSettings;
using Velbelor.Windows.Services.Bandwidth;
using Velbelor.Windows.Services.Connection;
using Velbelor.Windows.Services.DynamicSpace;
using Velbelor.Windows.Services.Linking;
using Velbelor.Windows.Services.NetworkAvailability;
using Velbelor.Windows.Services.Subscription;
using Velbelor.Windows.Services.UserIP;
using Velbelor.Windows.Services.UserSettings;
using Velbelor.Windows.Services.VirtualLocation;
using Xunit;

namespace Velbelor.Tests.Interface
{
	/// <summary>The screens' rules: the connect button, links reaching the main screen, the trial offer, the sign-in email, settings.</summary>
	public class ViewModelTests
	{
		// Connecting to the end (Connected) loads the bandwidth dialog's view model, whose brushes are WPF
		// types Mono cannot load; the states up to it and the click that cancels an attempt run here.
		[Fact]
		public void ConnectButtonFollowsTheConnectionAndAClickWhileConnectingStopsIt()
		{
			var services = new Services();
			var main     = MainScreen( services );
			Assert.Equal( ConnectButtonState.Disconnected, main.ConnectButtonState );

			services.Report( ConnectionState.Connecting );
			Assert.Equal( ConnectButtonState.Connecting, main.ConnectButtonState );

			main.ConnectCommand.Execute( null );
			Assert.Equal( new[] { "stop" }, services.Calls );
			Assert.Equal( ConnectButtonState.Disconnected, main.ConnectButtonState );
			Assert.False( main.IsConnected );
		}

		[Fact]
		public void LinksHandedToTheRunningCopyShowTheWindowAndRefreshTheSubscription()
		{
			var services = new Services();
			var main     = MainScreen( services );
			var shown    = 0;
			main.EventAggregator.GetEvent<OpenMainWindowEvent>().Subscribe( () => shown++ );

			new UriHandler().HandleUri( new Uri( "velbelor://show-main-window" ) );
			new UriHandler().HandleUri( new Uri( "velbelor://check-status?reason=purchase" ) );
			new UriHandler().HandleUri( new Uri( "other://show-main-window" ) );

			// check-status refreshes the subscription, then shows the window too.
			Assert.Equal( 2, shown );
			Assert.Equal( new[] { "subscription" }, services.Calls );
		}

		// Show navigates to the trial view (a WPF type Mono cannot load), so the shown marks are written
		// as Show writes them.
		[Fact]
		public void TrialOfferIsShownToFreeUsersAtMostOnceADay()
		{
			var storage  = new MemoryDataContainer();
			var services = new Services();
			Func<bool> needToShow = () => new TrialController( storage, services, services, services, new Navigation() ).NeedToShow();

			Assert.True( needToShow() );

			storage.Open( "Trial" ).Write( "ShownInCurrentSession", true );
			storage.Open( "Trial" ).Write( "ShownLastTime", DateTimeOffset.UtcNow.AddHours( -23 ) );
			Assert.False( needToShow() );

			storage.Open( "Trial" ).Write( "ShownLastTime", DateTimeOffset.UtcNow.AddHours( -25 ) );
			Assert.True( needToShow() );

			services.IsPremium.Value = true;
			Assert.False( needToShow() );
		}

		[Fact]
		public void SignInChecksTheEmailBeforeLinking()
		{
			var services = new Services();
			var signIn   = new SignInDialogViewModel { LinkingService = services, SettingsService = services, EventTracker = services };

			signIn.Email = "not an email";
			Assert.Null( signIn[nameof( signIn.Email )] );   // no error while typing
			signIn.SignInCommand.Execute( null );
			Assert.NotNull( signIn[nameof( signIn.Email )] );
			Assert.Empty( services.Calls );

			signIn.Email = "user@example.com";
			signIn.SignInCommand.Execute( null );
			Assert.Equal( new[] { "link user@example.com" }, services.Calls );
			Assert.Equal( "user@example.com", services.UserEmailAddress.Value );
			Assert.True( signIn.IsWaiting );
		}

		[Fact]
		public void SettingsSwitchesReachTheUserSettingsAndAreReported()
		{
			var services = new Services();
			var settings = new SettingsViewModel { UserSettingsService = services, AnalyticsService = services, EventTracker = services };

			settings.KillSwitch    = true;
			settings.PreventIPLeak = false;

			Assert.True( services.KillSwitch.Value );
			Assert.False( services.PreventIPLeaks.Value );
			Assert.Equal( new[] { "Settings [Kill Switch][ON]", "Settings [Prevent IP Leak][OFF]" }, services.Screens );
		}

		static MainViewModel MainScreen( Services services )
		{
			var main = new MainViewModel
			{
				EventAggregator = new EventAggregator(), EventTracker = services, AnalyticsService = services, ConnectionService = services,
				VirtualLocationService = services, SettingsService = services, SubscriptionService = services, UserService = services,
				GdprService = services, DynamicSpaceService = services, NetworkAvailabilityChecker = services, TrialController = services,
				UserIPInformationService = services, BandwidthService = services, DailyBandwidthService = services
			};
			main.Initialize();
			return main;
		}

		sealed class Navigation : INavigationService
		{
			public string Last;
			public event ValueEventHandler<NavigationFailedEventParameters> NavigationFailed { add { } remove { } }
			public void Navigate( string region, string target, NavigationParameters parameters = null ) => Last = target;
			public bool CanNavigateTo( string region ) => true;
			public void GoBack( string region ) { }
		}

		/// <summary>The services the screens use; the connection reports the states it is given.</summary>
		sealed class Services : IConnectionService, IVirtualLocationService, ISubscriptionService, IApplicationSettingsService, IUserService,
			IGdprService, IDynamicSpaceService, INetworkAvailabilityChecker, ITrialController, IUserIPInformationService, IBandwidthService,
			IDailyBandwidthService, IAnalyticsService, IMetaEventTracker, ILinkingService, IUserSettingsService
		{
			public readonly List<string> Calls   = new List<string>();
			public readonly List<string> Screens = new List<string>();

			public ConnectionState State { get; private set; }
			public event ValueEventHandler<ConnectionState> StateChanged;

			public Task<ConnectionAttemptResult> Start( VpnLocation location, string reason = "m_ui" ) => throw new NotSupportedException();

			public Task<bool> Stop( string reason = "m_ui" )
			{
				Calls.Add( "stop" );
				Report( ConnectionState.Disconnected );
				return Task.FromResult( true );
			}

			public void Report( ConnectionState state )
			{
				State = state;
				StateChanged?.Invoke( this, new ValueEventArgs<ConnectionState>( state ) );
			}

			public Task UpdateSubscriptionInfo()
			{
				Calls.Add( "subscription" );
				return Task.CompletedTask;
			}

			public Task LinkDevice( string email, Action<string> trackingAction )
			{
				Calls.Add( "link " + email );
				return Task.CompletedTask;
			}

			public Valuable<bool> FirstTimeConnection { get; } = Valuable.Create( true );
			public Valuable<bool> IsPremium { get; } = Valuable.Create( false );
			public Valuable<DeviceLinkingStatus> LinkingStatus { get; } = Valuable.Create( DeviceLinkingStatus.NotLinked );
			public Valuable<string> PurchaseScreen { get; } = Valuable.Create( "" );
			public Valuable<string> UserEmailAddress { get; } = Valuable.Create( "" );
			public Valuable<bool> OnboardingShown { get; } = Valuable.Create( true );

			public event ValueEventHandler<VpnLocation> CurrentLocationChanged { add { } remove { } }
			public ICollection<VpnLocation> AvailableLocations => new VpnLocation[0];
			public VpnLocation CurrentLocation { get; set; }
			public ICollection<ProductInfo> AvailableProducts => new ProductInfo[0];
			public SubscriptionInfo SubscriptionInfo => new SubscriptionInfo();
			public Task UpdateSubscriptionConfiguration() => Task.CompletedTask;
			public event ValueEventHandler<ICollection<ProductInfo>> AvailableProductsChanged { add { } remove { } }
			public event ValueEventHandler<SubscriptionInfo> SubscriptionInfoChanged { add { } remove { } }
			public bool SignedIn => false;
			UserType IUserService.UserType => UserType.Free;
			public event ValueEventHandler<bool> SignedInChanged { add { } remove { } }
			public event ValueEventHandler<UserType> UserTypeChanged { add { } remove { } }
			public bool WasGdprNoticeShown() => true;
			public void SetGdprNoticeShown() { }
			public DynamicSpaceType GetDynamicSpaceToShow() => DynamicSpaceType.None;
			public bool IsNetworkAvailable => true;
			public Task<bool> WaitForPrimaryNetworkInterface( TimeSpan timeout, CancellationToken cancellationToken = default ) => Task.FromResult( true );
			public bool NeedToShow() => false;
			public void Show( string notes ) { }
			public void Update() { }
			public UserIPInformation UserIPInformation => null;
			public event ValueEventHandler<UserIPInformation> UserIPInformationChanged { add { } remove { } }
			public BandwidthLimitState BandwidthLimitState => BandwidthLimitState.Limited;
			public event ValueEventHandler<BandwidthLimitState> BandwidthLimitStateChanged { add { } remove { } }
			public long Consumed => 0;
			public long TrafficLimit => 0;
			public event ValueEventHandler<long> ConsumedChanged { add { } remove { } }
			public event ValueEventHandler<long> TrafficLimitChanged { add { } remove { } }
			public void ScreenView( string screenName ) => Screens.Add( screenName );
			public void Track<TEvent>( TEvent metaEvent ) where TEvent : class, IMetaEvent<TEvent> { }
			public Task TrackAsync<TEvent>( TEvent metaEvent ) where TEvent : class, IMetaEvent<TEvent> => Task.CompletedTask;
			public Task UnlinkDevice() => Task.CompletedTask;
			public Valuable<bool> ReconnectAutomatically { get; } = Valuable.Create( false );
			public Valuable<bool> PreventIPLeaks { get; } = Valuable.Create( true );
			public Valuable<bool> KillSwitch { get; } = Valuable.Create( false );
			public Valuable<bool> TurnOnForUnsafeHotspots { get; } = Valuable.Create( false );
			public Valuable<bool> TurnOnForSafeHotspots { get; } = Valuable.Create( false );
			public Valuable<bool> TurnOnForOtherNetworks { get; } = Valuable.Create( false );
			public Valuable<bool> ExcludeDomains { get; } = Valuable.Create( false );
			public Valuable<Velbelor.Windows.Sdk.VpnConfiguration.ExcludedDomain[]> ExcludedDomainsList { get; } = Valuable.Create( new Velbelor.Windows.Sdk.VpnConfiguration.ExcludedDomain[0] );
		}
	}
}
