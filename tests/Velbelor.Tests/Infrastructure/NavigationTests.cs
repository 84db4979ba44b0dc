using System;
using System.Collections.Generic;
using Prism.Events;
using Prism.Regions;
using Velbelor.Windows.Infrastructure.Navigation;
using Xunit;

namespace Velbelor.Tests.Infrastructure
{
	/// <summary>Navigation requests go out as events and reach the region manager (built without a UI context, so on the caller's thread).</summary>
	public class NavigationTests
	{
		readonly FakeRegionManager mRegions = new FakeRegionManager( "Main" );
		readonly INavigationService mNavigation;

		public NavigationTests()
		{
			mNavigation = new NavigationService( mRegions, new EventAggregator() );
		}

		[Fact]
		public void NavigateReachesTheRegionWithItsParametersOrEmptyOnes()
		{
			var parameters = new NavigationParameters { { "Message", "hi" } };
			mNavigation.Navigate( "Main", "Home", parameters );
			mNavigation.Navigate( "Main", "About" );

			Assert.Equal( new[] { "Main/Home", "Main/About" }, mRegions.Requests );
			Assert.Same( parameters, mRegions.Parameters[0] );
			Assert.Empty( mRegions.Parameters[1] );
		}

		[Fact]
		public void UnknownRegionIsDroppedAndBlankNamesAreRejected()
		{
			mNavigation.Navigate( "Dialog", "Home" );
			mNavigation.GoBack( "Dialog" );

			Assert.Empty( mRegions.Requests );
			Assert.Equal( 0, mRegions.BackCount );
			Assert.Throws<ArgumentException>( () => mNavigation.Navigate( "Main", " " ) );
			Assert.Throws<ArgumentNullException>( () => mNavigation.GoBack( null ) );
		}

		[Fact]
		public void FailedNavigationIsReportedAndGoBackUsesTheJournal()
		{
			var failed = new List<NavigationFailedEventParameters>();
			mNavigation.NavigationFailed += ( s, e ) => failed.Add( e.Value );
			mRegions.Fail = new InvalidOperationException( "no view" );

			mNavigation.Navigate( "Main", "Nowhere" );
			mNavigation.GoBack( "Main" );

			Assert.Equal( "Nowhere", Assert.Single( failed ).Target );
			Assert.Equal( 1, mRegions.BackCount );
		}

		[Fact]
		public void RefusedNavigationWithoutAnErrorIsReported()
		{
			var failed = new List<NavigationFailedEventParameters>();
			mNavigation.NavigationFailed += ( s, e ) => failed.Add( e.Value );
			mRegions.Refuse = true;

			mNavigation.Navigate( "Main", "Home" );

			Assert.Equal( "Home", Assert.Single( failed ).Target );
		}

		sealed class FakeRegionManager : IRegionManager, IRegionCollection, IRegion, IRegionNavigationService, IRegionNavigationJournal
		{
			readonly string mName;

			public FakeRegionManager( string name ) => mName = name;

			public List<string> Requests { get; } = new List<string>();
			public List<NavigationParameters> Parameters { get; } = new List<NavigationParameters>();
			public Exception Fail { get; set; }
			public bool Refuse { get; set; }
			public int BackCount { get; private set; }

			public IRegionCollection Regions => this;
			public IRegion this[string regionName] => this;
			public IRegionNavigationService NavigationService => this;
			public IRegionNavigationJournal Journal => this;

			public bool ContainsRegionWithName( string regionName ) => regionName == mName;

			public void RequestNavigate( string regionName, string target, Action<NavigationResult> navigationCallback, NavigationParameters navigationParameters )
			{
				Requests.Add( regionName + "/" + target );
				Parameters.Add( navigationParameters );
				navigationCallback( Refuse ? new NavigationResult( false ) : Fail == null ? new NavigationResult( true ) : new NavigationResult( Fail ) );
			}

			public void GoBack() => BackCount++;
		}
	}
}
