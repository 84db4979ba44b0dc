using System;
using System.Threading.Tasks;
using Foundation.Common.Debugging;
using Foundation.Common.Events;
using Foundation.Common.Features.Fluent;
using Foundation.Common.Features.Toggling;
using Foundation.Common.Features.Toggling.Conditions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Velbelor.Tests.Foundation
{
	public class EventsAndTogglesTests
	{
		private sealed class Connected : EventBase
		{
			public Connected( string location ) { Location = location; }
			public string Location { get; }
		}

		private sealed class Disconnected : EventBase { }

		private sealed class AskLocation : RequestBase { }

		private static readonly TimeSpan Wait = TimeSpan.FromSeconds( 10 );

		[Fact]
		public void BusDeliversToMatchingSubscribersAndTheRestToUnhandled()
		{
			using( var bus = new EventBus() )
			{
				var connected = new TaskCompletionSource<string>();
				var unhandled = new TaskCompletionSource<EventBase>();
				bus.Subscribe<Connected>( e => connected.TrySetResult( e.Location ), e => e.Location != "skip" );
				bus.AddUnhandledEventsHandler<EventBase>( e => unhandled.TrySetResult( e ) );

				bus.Publish( new Connected( "skip" ) );
				Assert.True( unhandled.Task.Wait( Wait ) );
				Assert.IsType<Connected>( unhandled.Task.Result );

				bus.Publish( new Connected( "Paris" ) );
				Assert.True( connected.Task.Wait( Wait ) );
				Assert.Equal( "Paris", connected.Task.Result );
			}
		}

		[Fact]
		public void BusKeepsDeliveringAfterAHandlerThrows()
		{
			using( var bus = new EventBus() )
			{
				var next = new TaskCompletionSource<string>();
				bus.Subscribe<Connected>( e =>
				{
					if( e.Location == "Paris" )
						throw new InvalidOperationException();
					next.TrySetResult( e.Location );
				} );

				bus.Publish( new Connected( "Paris" ) );
				bus.Publish( new Connected( "Rome" ) );
				Assert.True( next.Task.Wait( Wait ) );
				Assert.Equal( "Rome", next.Task.Result );
			}
		}

		[Fact]
		public async Task BusAnswersRequestsThroughItsOneHandler()
		{
			using( var bus = new EventBus() )
			{
				Assert.Throws<InvalidOperationException>( () => bus.Request<AskLocation, string>( new AskLocation() ) );

				using( bus.AddRequestHandler<AskLocation, string>( r => "Berlin" ) )
				{
					Assert.Throws<InvalidOperationException>( () => bus.AddRequestHandler<AskLocation, string>( r => "Rome" ) );
					Assert.Equal( "Berlin", await bus.RequestAsync<AskLocation, string>( new AskLocation() ) );
				}
			}
		}

		[Fact]
		public void ToggleConditionsCombineIntoOneTree()
		{
			var toggle = FeatureToggle.Enable( "KillSwitch" )
				.When( !( ConditionFactory.QuirkIsTrue( "KillSwitch" ) & ConditionFactory.ChannelIs( "beta" ) ) | ConditionFactory.Never() );

			var or = Assert.IsType<DisjunctionFeatureCondition>( toggle.Condition );
			Assert.Equal( 2, or.Operands.Count );
			var not = Assert.IsType<NegationFeatureCondition>( System.Linq.Enumerable.First( or.Operands ) );
			var and = Assert.IsType<ConjunctionFeatureCondition>( not.Operand );
			Assert.Equal( 2, and.Operands.Count );
		}

		[Fact]
		public void QuirkItemsFollowTheDocumentWhateverTheCase()
		{
			var quirks = new QuirkContainer( "root" );
			var enabled = quirks["Hydra"].Get<bool?>( "Enabled" );
			Assert.Null( enabled.Value );

			quirks.AssignDocument( JObject.Parse( "{ \"hydra\": { \"enabled\": true } }" ) );
			Assert.True( enabled.Value );

			quirks.AssignDocument( null );
			Assert.Null( enabled.Value );
		}
	}
}
