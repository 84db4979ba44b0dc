using System;
using System.ServiceProcess;

namespace Velbelor.Windows.Service
{
	internal static class Program
	{
		/// <summary>
		/// Started by the service control manager (as service VelbelorSvc), or from a console with
		/// --console; either way with --ready NAME --stop NAME from the client's ServiceLauncher.
		/// </summary>
		private static int Main( string[] args )
		{
			if( Environment.UserInteractive || Array.IndexOf( args, "--console" ) >= 0 )
			{
				var host = new ServiceHostRunner( AppDomain.CurrentDomain.BaseDirectory );
				host.Start( args );
				host.WaitForStop();
				host.Stop();
				return 0;
			}

			ServiceBase.Run( new VelbelorService() );
			return 0;
		}
	}

	internal sealed class VelbelorService : ServiceBase
	{
		private ServiceHostRunner mHost;

		public VelbelorService()
		{
			ServiceName = "VelbelorSvc";
		}

		protected override void OnStart( string[] args )
		{
			mHost = new ServiceHostRunner( AppDomain.CurrentDomain.BaseDirectory );
			mHost.Start( args );
			// The stop event of the client ends the service as a stop request of the SCM would.
			System.Threading.Tasks.Task.Run( () =>
			{
				mHost.WaitForStop();
				Stop();
			} );
		}

		protected override void OnStop()
		{
			mHost?.Stop();
		}
	}
}
