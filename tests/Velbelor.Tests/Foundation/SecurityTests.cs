using System;
using System.Security.Cryptography;
using System.Text;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Common.Data.Persistence;
using Foundation.Common.Security.Instance;
using Microsoft.Win32;
using Xunit;

namespace Velbelor.Tests.Foundation
{
	public class SecurityTests
	{
		[Fact]
		public void InstanceId_IsStablePerMachine_KeptInTheRegistry_AndDiffersByVersion()
		{
			var keyPath = @"Software\VelbelorTests\" + Guid.NewGuid().ToString( "N" );
			try
			{
				var id = InstanceIdFactory.CreateValueProvider( "W", keyPath, true ).Value;

				Assert.Matches( "^W[0-9A-F]{32}$", id );
				Assert.Equal( id, InstanceIdFactory.CreateValueProvider( "W", keyPath, false ).Value );
				using ( var key = Registry.CurrentUser.OpenSubKey( keyPath ) )
					Assert.Equal( id, key.GetValue( "InstanceId" ) );
			}
			finally
			{
				Registry.CurrentUser.DeleteSubKeyTree( keyPath, false );
			}

			var system = new MemoryDataContainer();
			var versioned = InstanceIdFactory.CreateValueProvider( "D", InstanceIdVersionFactory.CreateVersionProvider( system ), false );
			var current = versioned.Value;
			Assert.Equal( current, versioned.Value );

			system.Write( "InstanceIdVersion", InstanceIdVersions.LegacyVersion );
			Assert.NotEqual( current, versioned.Value );

			// A stored version out of range falls back to the default layout.
			system.Write( "InstanceIdVersion", (byte)9 );
			Assert.Equal( current, versioned.Value );
		}

		[Fact]
		public void CyclingProvider_WrapsAround_AndTheSwitchPassesEachChangeOn()
		{
			var cycling = new CyclingValueProvider<string>( new[] { "a", "b" } );
			var @switch = new ValueProviderSwitch<string>( cycling );
			string seen = null;
			Assert.True( @switch.TryObserveValueChanged( ( s, e ) => seen = e.Value, out var subscription ) );

			Assert.Equal( "a", @switch.Value );
			Assert.Equal( "b", cycling.Cycle() );
			Assert.Equal( "b", seen );
			Assert.Equal( "a", cycling.Cycle() );
			Assert.Equal( "a", @switch.Value );

			@switch.Dispose();
			cycling.Cycle();
			Assert.Equal( "a", seen );
		}

		[Fact]
		public void CipherProvider_WithoutAnInitialVector_EncryptsTheSameTextDifferently_AndDecryptsItBack()
		{
			var provider = new CipherProvider( ( key, iv ) =>
			{
				var aes = Aes.Create();
				aes.Key = key;
				aes.IV = iv;
				return aes;
			} );
			var secret = Encoding.ASCII.GetBytes( "0123456789abcdef" );
			var text = Encoding.UTF8.GetBytes( "the same message" );

			var first = provider.EncryptBuffer( text, secret );
			Assert.NotEqual( first, provider.EncryptBuffer( text, secret ) );
			Assert.Equal( text, provider.DecryptBuffer( first, secret ) );
		}
	}
}
