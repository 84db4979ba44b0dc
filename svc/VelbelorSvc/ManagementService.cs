using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Cryptography.X509Certificates;
using System.Security.Principal;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Vpn.Sdk;
using NLog;
using Velbelor.Windows.Rpc;
using Velbelor.Windows.Sdk;

namespace Velbelor.Windows.Service
{
	/// <summary>
	/// The service side of the management channel: starts the engine for a client and the updater.
	/// Every failure reaches the client as FaultException&lt;GenericFault&gt; with the exception's type name.
	/// </summary>
	[ServiceBehavior( InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple )]
	internal sealed class ManagementService : IManagementChannel
	{
		private const string HydraFileName = "hydra.exe";
		private const string UpdaterFileName = "Updater.exe";

		private static readonly ILogger _log = LogManager.GetCurrentClassLogger();

		private readonly string mDirectory;
		private readonly IExtProcConfiguration mExtProcConfiguration;
		private readonly Func<string, string> mSignerThumbprint;
		// The engine's ready events stay open until the engine has set them and the client opened them.
		private readonly List<EventWaitHandle> mReadyEvents = new List<EventWaitHandle>();

		public ManagementService( string directory )
			: this( directory, SignerThumbprint )
		{
		}

		internal ManagementService( string directory, Func<string, string> signerThumbprint )
		{
			mDirectory = directory;
			// The service lies beside the client, so the ext-proc paths are the client's (x86, x64).
			mExtProcConfiguration = new ExtProcConfiguration( null );
			mSignerThumbprint = signerThumbprint;
		}

		public Task<LaunchHydraResult> LaunchHydra( int clientProcessId )
		{
			return Run( () =>
			{
				Process client = Process.GetProcessById( clientProcessId );
				string path = HydraPath( mExtProcConfiguration, Is64BitProcess( client ) );
				if( !File.Exists( path ) )
					throw new FileNotFoundException( "The engine executable is missing.", path );

				string eventName = "Global\\hydra" + Guid.NewGuid().ToString( "N" );
				var ready = new EventWaitHandle( false, EventResetMode.ManualReset, eventName, out _, EveryoneFullControl() );
				lock( mReadyEvents )
					mReadyEvents.Add( ready );

				Process engine = Process.Start( new ProcessStartInfo( path, "--event=" + eventName ) { UseShellExecute = false, CreateNoWindow = true } );
				_log.Info( "Started {0} (pid {1}) for client {2}", path, engine.Id, clientProcessId );
				// The client holds the engine through its process id; no handle is duplicated into it.
				return new LaunchHydraResult { EventName = eventName, ProcessId = engine.Id, ExecutablePath = path, ProcessHandle = IntPtr.Zero };
			} );
		}

		public Task<int> LaunchUpdater( bool waitForExit, string[] thumbprints )
		{
			return Run( () =>
			{
				string path = Path.Combine( mDirectory, UpdaterFileName );
				if( !File.Exists( path ) )
					throw new FileNotFoundException( "The updater executable is missing.", path );

				string signer = mSignerThumbprint( path );
				if( signer == null || Array.FindIndex( thumbprints ?? new string[0], x => string.Equals( x, signer, StringComparison.OrdinalIgnoreCase ) ) < 0 )
					throw new UnauthorizedAccessException( "The updater is not signed by a trusted signer." );

				using( Process updater = Process.Start( new ProcessStartInfo( path ) { UseShellExecute = false } ) )
				{
					if( !waitForExit )
						return 0;
					updater.WaitForExit();
					return updater.ExitCode;
				}
			} );
		}

		/// <summary>
		/// The engine of the client's bitness: x64 for a 64-bit client, x86 otherwise.
		/// </summary>
		internal static string HydraPath( IExtProcConfiguration configuration, bool is64BitClient )
		{
			return Path.Combine( is64BitClient ? configuration.Tools64Directory : configuration.Tools32Directory, HydraFileName );
		}

		private static Task<T> Run<T>( Func<T> launch )
		{
			try
			{
				return Task.FromResult( launch() );
			}
			catch( Exception ex )
			{
				_log.Error( ex, "Launch failed" );
				return Task.FromException<T>( new FaultException<GenericFault>( new GenericFault { Type = ex.GetType().Name, Message = ex.Message }, ex.Message ) );
			}
		}

		/// <summary>
		/// The thumbprint of the file's Authenticode signer; null when it is not signed.
		/// </summary>
		private static string SignerThumbprint( string path )
		{
			try
			{
				return new X509Certificate2( X509Certificate.CreateFromSignedFile( path ) ).Thumbprint;
			}
			catch( System.Security.Cryptography.CryptographicException )
			{
				return null;
			}
		}

		private static bool Is64BitProcess( Process process )
		{
			// Windows-only: a 32-bit process on 64-bit Windows runs under WOW64.
			return Environment.Is64BitOperatingSystem && IsWow64Process( process.Handle, out bool wow64 ) && !wow64;
		}

		private static EventWaitHandleSecurity EveryoneFullControl()
		{
			var security = new EventWaitHandleSecurity();
			security.AddAccessRule( new EventWaitHandleAccessRule( new SecurityIdentifier( WellKnownSidType.WorldSid, null ), EventWaitHandleRights.FullControl, AccessControlType.Allow ) );
			return security;
		}

		[DllImport( "kernel32.dll", SetLastError = true )]
		[return: MarshalAs( UnmanagedType.Bool )]
		private static extern bool IsWow64Process( IntPtr process, [MarshalAs( UnmanagedType.Bool )] out bool wow64Process );
	}
}
