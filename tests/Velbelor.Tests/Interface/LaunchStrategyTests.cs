using System;
using System.Threading.Tasks;
using Foundation.Common;
using Foundation.Common.Data;
using Prism.Regions;
using Velbelor.Windows.Infrastructure.Navigation;
using Velbelor.Windows.Interface.LaunchStrategy;
using Velbelor.Windows.Services.ApplicationSettings;
using Velbelor.Windows.Services.Linking;
using Velbelor.Windows.Services.PrivacyPolicyUpdate;
using Xunit;

namespace Velbelor.Tests.Interface
{
	/// <summary>The launch chain InterfaceModule registers: onboarding, privacy-policy update, main view.</summary>
	public class LaunchStrategyTests
	{
		[Fact]
		public void FirstRunShowsOnboardingOnceThenTheMainView()
		{
			var navigation = new Navigation();
			var settings   = new Settings();
			var strategy   = new OnboardingLaunchStrategy( new DefaultApplicationLaunchStrategy( navigation ), navigation, settings );

			strategy.Execute();
			Assert.Equal( "OnboardingView", navigation.Last );
			Assert.True( settings.OnboardingShown.Value );

			strategy.Execute();
			Assert.Equal( "MainView", navigation.Last );
		}

		[Theory]
		[InlineData( -2, 2, -3, "PrivacyPolicyUpdateView" )] // update enabled, not yet shown
		[InlineData( -2, 2, -1, "MainView" )]                // already shown for this update
		[InlineData( -4, -2, -5, "MainView" )]               // update already in effect
		public void PolicyUpdateIsShownOnlyWhileEnabledAndUnseen( int enableDays, int effectiveDays, int shownDays, string expected )
		{
			var now        = DateTimeOffset.UtcNow;
			var navigation = new Navigation();
			var info       = new PrivacyPolicyUpdateInfo( now.AddDays( enableDays ), now.AddDays( effectiveDays ), now.AddDays( shownDays ) );

			new PrivacyPolicyUpdateLaunchStrategy( new DefaultApplicationLaunchStrategy( navigation ), navigation, new Policy( info ) ).Execute();

			Assert.Equal( expected, navigation.Last );
		}

		sealed class Navigation : INavigationService
		{
			public string Last;
			public event ValueEventHandler<NavigationFailedEventParameters> NavigationFailed { add { } remove { } }
			public void Navigate( string region, string target, NavigationParameters parameters = null ) => Last = target;
			public bool CanNavigateTo( string region ) => true;
			public void GoBack( string region ) { }
		}

		sealed class Settings : IApplicationSettingsService
		{
			public Valuable<bool> FirstTimeConnection { get; } = Valuable.Create( false );
			public Valuable<bool> IsPremium { get; } = Valuable.Create( false );
			public Valuable<DeviceLinkingStatus> LinkingStatus { get; } = Valuable.Create( default( DeviceLinkingStatus ) );
			public Valuable<string> PurchaseScreen { get; } = Valuable.Create( "" );
			public Valuable<string> UserEmailAddress { get; } = Valuable.Create( "" );
			public Valuable<bool> OnboardingShown { get; } = Valuable.Create( false );
		}

		sealed class Policy : IPrivacyPolicyUpdateService
		{
			readonly PrivacyPolicyUpdateInfo mInfo;
			public Policy( PrivacyPolicyUpdateInfo info ) => mInfo = info;
			public Task<PrivacyPolicyUpdateInfo> QueryPrivacyPolicyUpdateInfo() => Task.FromResult( mInfo );
			public void SetPrivacyPolicyPopupShown() { }
		}
	}
}
