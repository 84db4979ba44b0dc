using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Foundation.Common.Data;
using Foundation.Common.Data.Declarative;
using Foundation.Common.Tracking;
using Foundation.Common.Tracking.Declarative;
using Foundation.Common.Tracking.Distribution;
using Foundation.Common.Tracking.Distribution.Events;
using Foundation.Common.Tracking.Distribution.Storage;
using Xunit;

namespace Velbelor.Tests.Sdk
{
	public class TrackingTests
	{
		[Fact]
		public void TrackedDeclarativeEventCarriesItsMetadataAndProperties()
		{
			var tracker = new RecordingTracker();
			var connected = DataContract.Create<IConnectedEvent>();
			connected.Reason = "user";
			connected.ServerPort = 443;

			new MetaEventTracker( tracker ).Track( connected );

			Assert.Equal( "connection_start", tracker.Name );
			Assert.Equal( "user", tracker.Properties["m_reason"] );
			Assert.Equal( 443, tracker.Properties["server_port"] );
		}

		[EventMetadata( "connection_start", "vpn" )]
		public interface IConnectedEvent : IMetaEvent<IConnectedEvent>
		{
			[PropertyMetadata( "m_reason" )]
			string Reason { get; set; }

			int ServerPort { get; set; }
		}

		private sealed class RecordingTracker : IEventTracker
		{
			public string Name { get; private set; }
			public IReadOnlyDictionary<string, object> Properties { get; private set; }

			public void Track( string eventName, IReadOnlyDictionary<string, object> propertyBag )
			{
				Name = eventName;
				Properties = propertyBag;
			}
		}

		[Fact]
		public void TrackedEventGetsGlobalPropertiesAndSequenceBeforeTheBacklog()
		{
			var backlog = new RecordingBacklog();
			var globals = new GlobalPropertiesEventBuilder();
			globals.AddGlobalProperty( "app_version", "1.0" );
			globals.AddGlobalProperty( "reason", "global" );
			using( var log = new EventLog( backlog, TimeSpan.FromMinutes( 1 ) ) )
			{
				log.AddEventBuilder( new SequenceNumberEventBuilder( "app_start", "seq_no", 1 ) );
				log.AddEventBuilder( globals );

				log.Track( "ui_view", new Dictionary<string, object>() );
				log.Track( "app_start", new Dictionary<string, object> { { "reason", "own" } } );
				log.Track( "ui_click", null );
			}

			Assert.Equal( new[] { "ui_view", "app_start", "ui_click" }, backlog.Events.Select( e => e.EventName ) );
			// The initial event starts the sequence again.
			Assert.Equal( new object[] { 1L, 1L, 2L }, backlog.Events.Select( e => e.Properties["seq_no"] ) );
			Assert.Equal( "1.0", backlog.Events[2].Properties["app_version"] );
			// An event's own property wins over a global one of the same name.
			Assert.Equal( "own", backlog.Events[1].Properties["reason"] );
		}

		[Fact]
		public async Task InstallerEventsAfterAnEmptyOrNonJsonLineAreStillTracked()
		{
			string path = Path.Combine( Path.GetTempPath(), "Velbelor.Installer.Events" );
			string Line( string json ) => Convert.ToBase64String( Encoding.UTF8.GetBytes( json ) );
			File.WriteAllLines( path, new[] { "", Line( "not json" ), Line( "{\"EventType\":\"install_finished\",\"Payload\":{\"step\":\"done\"}}" ) } );
			try
			{
				var tracker = new RecordingTracker();
				await new global::Velbelor.Windows.Interface.Tracking.InstallerEventsTracker( tracker ).TrackAllFromStorageAsync();

				Assert.Equal( "install_finished", tracker.Name );
				Assert.False( File.Exists( path ) );
			}
			finally
			{
				File.Delete( path );
			}
		}

		[Fact]
		public void UnsentEventsSurviveARestartWithinCapacity()
		{
			string path = Path.GetTempFileName();
			try
			{
				var storage = new FileEventStorage( new DefaultEventRecordSerializationStrategy( 40 ), path );
				storage.Add( new EventRecord( Encoding.UTF8.GetBytes( "first-event" ), DateTimeOffset.UtcNow ) );
				storage.Add( new EventRecord( Encoding.UTF8.GetBytes( "second" ), DateTimeOffset.UtcNow, 2 ) );
				storage.Save();

				var reloaded = new FileEventStorage( new DefaultEventRecordSerializationStrategy( 40 ), path ).Records;

				// Only the newest record fits the 40 bytes.
				var record = Assert.Single( reloaded );
				Assert.Equal( "second", Encoding.UTF8.GetString( record.What ) );
				Assert.Equal( 2, record.FailedAttempts );
			}
			finally
			{
				File.Delete( path );
			}
		}

		private sealed class RecordingBacklog : IEventBacklog
		{
			public List<TrackMetadata> Events { get; } = new List<TrackMetadata>();

			public Task Enqueue( TrackMetadata metadata )
			{
				Events.Add( metadata );
				return Task.CompletedTask;
			}

			public Task Flush() => Task.CompletedTask;
		}
	}
}
