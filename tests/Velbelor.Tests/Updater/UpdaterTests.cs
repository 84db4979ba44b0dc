using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Velbelor.Windows.Updater;
using Xunit;

namespace Velbelor.Tests.Updater
{
	public class UpdaterTests
	{
		private static readonly byte[] Installer = Encoding.ASCII.GetBytes( "installer" );

		private static object CallProgram( string name, params object[] args ) =>
			typeof( Program ).GetMethod( name, BindingFlags.NonPublic | BindingFlags.Static ).Invoke( null, args );

		private static string Md5( byte[] data ) => BitConverter.ToString( MD5.Create().ComputeHash( data ) ).Replace( "-", "" );

		// Updater.exe's own file version is 1.0.0.0, read as 1000.
		[Theory]
		[InlineData( 1000, true, 0, false )]
		[InlineData( 1001, false, 255, true )]
		public void RunStopsWhenNotNewerAndRefusesInstallerWithBadChecksum( int latest, bool rightChecksum, int exitCode, bool downloaded )
		{
			var installerPath = InstallerDownloader.GetInstallerPath( latest );
			File.Delete( installerPath );
			var checksum = rightChecksum ? Md5( Installer ) : "00";
			var bodies = new Dictionary<string, byte[]> { ["/installer.exe"] = Installer };
			using( var server = new LocalHttpServer( bodies ) )
			{
				bodies["/updates/windows_update_v1"] = Encoding.UTF8.GetBytes(
					$"{{\"latest_version\":{latest},\"update_url\":\"{server.BaseUrl}installer.exe\",\"checksum\":\"{checksum}\"}}" );
				Assert.Equal( exitCode, RunUpdater( server.BaseUrl + "updates/windows_update_v1" ) );
				Assert.Equal( downloaded, server.Requested.Contains( "/installer.exe" ) );
			}
			File.Delete( installerPath );
		}

		// Runs a copy of Updater.exe under Mono with its setting UpdateConfigUrl pointed at the given address.
		private static int RunUpdater( string configUrl )
		{
			var bin = AppDomain.CurrentDomain.BaseDirectory;
			var dir = Path.Combine( Path.GetTempPath(), "updater-" + Guid.NewGuid().ToString( "N" ) );
			Directory.CreateDirectory( dir );
			File.Copy( Path.Combine( bin, "Updater.exe" ), Path.Combine( dir, "Updater.exe" ) );
			File.WriteAllText( Path.Combine( dir, "Updater.exe.config" ),
				$"<configuration><appSettings><add key=\"UpdateConfigUrl\" value=\"{configUrl}\" /></appSettings></configuration>" );
			var start = new ProcessStartInfo( Process.GetCurrentProcess().MainModule.FileName, Path.Combine( dir, "Updater.exe" ) ) { UseShellExecute = false };
			start.EnvironmentVariables["MONO_PATH"] = bin;
			using( var process = Process.Start( start ) )
			{
				process.WaitForExit( 60000 );
				Directory.Delete( dir, true );
				return process.ExitCode;
			}
		}

		[Theory]
		[InlineData( true )]
		[InlineData( false )]
		public void InstallerOnDiskIsKeptOnlyWithMatchingChecksum( bool rightChecksum )
		{
			var path = InstallerDownloader.GetInstallerPath( 7 );
			Directory.CreateDirectory( Path.GetDirectoryName( path ) );
			File.WriteAllBytes( path, Installer );

			var exists = (bool)CallProgram( "UpdateFileExists", 7, rightChecksum ? Md5( Installer ).ToLowerInvariant() + " " : "00" );

			Assert.Equal( rightChecksum, exists );
			Assert.Equal( rightChecksum, File.Exists( path ) );
			File.Delete( path );
		}

		[Fact]
		public void ClientCountsAsRunningOnlyFromItsInstallFolder()
		{
			// Under Mono the install folder of Velbelor.exe resolves to ./Velbelor.
			Assert.False( (bool)CallProgram( "IsVelbelorRunning" ) );
			var fake = Path.Combine( Environment.CurrentDirectory, "Velbelor", "Velbelor" );
			Directory.CreateDirectory( Path.GetDirectoryName( fake ) );
			File.Copy( "/bin/sleep", fake, true );
			using( var client = Process.Start( fake, "30" ) )
			{
				try { Assert.True( (bool)CallProgram( "IsVelbelorRunning" ) ); }
				finally { client.Kill(); }
			}
		}
	}
}
