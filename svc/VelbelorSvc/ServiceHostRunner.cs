using System;
using System.Security.AccessControl;
using System.Security.Principal;
using System.ServiceModel;
using System.Threading;
using NLog;
using Velbelor.Windows.Rpc;

namespace Velbelor.Windows.Service
{
	/// <summary>
	/// Hosts the management channel, signals the client's ready event and waits for its stop event.
	/// </summary>
	internal sealed class ServiceHostRunner
	{
		private static readonly ILogger _log = LogManager.GetCurrentClassLogger();

		private readonly string mDirectory;
		private readonly ManualResetEvent mStopped = new ManualResetEvent( false );
		private ServiceHost mHost;
		private EventWaitHandle mReady;
		private string mStopEventName;

		public ServiceHostRunner( string directory )
		{
			mDirectory = directory;
		}

		public void Start( string[] args )
		{
			string readyEventName = ArgumentAfter( args, "--ready" );
			mStopEventName = ArgumentAfter( args, "--stop" );

			mHost = new ServiceHost( new ManagementService( mDirectory ) );
			mHost.AddServiceEndpoint( typeof( IManagementChannel ), RpcConfiguration.DefaultBinding, RpcConfiguration.DefaultEndpointAddress.Uri );
			mHost.Open();
			_log.Info( "Management channel open at {0}", RpcConfiguration.DefaultEndpointAddress.Uri );

			// The client creates its ready event only once the service runs, so it may not stand yet:
			// it is created or opened here with the access the client gives it, set, and kept until
			// the service stops, so the client's event opens already set.
			if( readyEventName != null )
			{
				var security = new EventWaitHandleSecurity();
				security.AddAccessRule( new EventWaitHandleAccessRule( new SecurityIdentifier( WellKnownSidType.WorldSid, null ), EventWaitHandleRights.FullControl, AccessControlType.Allow ) );
				mReady = new EventWaitHandle( false, EventResetMode.ManualReset, readyEventName, out _, security );
				mReady.Set();
			}
		}

		/// <summary>
		/// Blocks until the client signals the stop event (or, without one, until the console input ends).
		/// </summary>
		public void WaitForStop()
		{
			if( mStopEventName == null )
			{
				Console.In.ReadToEnd();
				return;
			}
			using( var stop = new EventWaitHandle( false, EventResetMode.ManualReset, mStopEventName ) )
				WaitHandle.WaitAny( new WaitHandle[] { stop, mStopped } );
		}

		public void Stop()
		{
			mStopped.Set();
			mReady?.Dispose();
			if( mHost == null )
				return;
			try
			{
				mHost.Close();
			}
			catch( Exception ex ) when( ex is CommunicationException || ex is TimeoutException )
			{
				mHost.Abort();
			}
			mHost = null;
		}

		private static string ArgumentAfter( string[] args, string name )
		{
			int index = Array.IndexOf( args, name );
			return index >= 0 && index + 1 < args.Length ? args[index + 1] : null;
		}
	}
}
