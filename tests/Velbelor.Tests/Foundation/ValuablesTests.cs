using System;
using System.Collections.Generic;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Common.Data.Persistence;
using Xunit;

namespace Velbelor.Tests.Foundation
{
	public class ValuablesTests
	{
		[Fact]
		public void ValuableRaisesChangeOnlyForADifferentValue()
		{
			var valuable = Valuable.Create( 1 );
			var seen = new List<int>();
			valuable.ValueChanged += ( s, e ) => seen.Add( e.Value );

			valuable.Value = 1;
			valuable.Value = 2;
			valuable.Value = 2;

			Assert.Equal( new[] { 2 }, seen );
		}

		[Fact]
		public void ProxyRaisesOnlyWhenItsComparerSeesAChange()
		{
			var source = Valuable.Create( "on" );
			var proxy = Valuable.CreateProxy( source, StringComparer.OrdinalIgnoreCase );
			var seen = new List<string>();
			proxy.ValueChanged += ( s, e ) => seen.Add( e.Value );

			source.Value = "ON";
			proxy.Value = "off";

			Assert.Equal( new[] { "off" }, seen );
			Assert.Equal( "off", source.Value );
		}

		[Fact]
		public void ReadOnlyViewRefusesWritesButForwardsChanges()
		{
			var source = Valuable.Create( 3 );
			var view = source.AsReadOnly();
			int? seen = null;
			view.ValueChanged += ( s, e ) => seen = e.Value;

			Assert.Throws<InvalidOperationException>( () => view.Value = 4 );
			source.Value = 5;

			Assert.Equal( 5, seen );
			Assert.Equal( 5, view.Value );
		}

		[Fact]
		public void ContainerValuableKeepsDefaultInMemoryAndSeesOutsideWrites()
		{
			var container = new MemoryDataContainer();
			var valuable = container.CreateValuable( "Count", 5 );

			Assert.Equal( 5, valuable.Value );
			Assert.False( container.TryRead<int>( "Count", out _ ) );

			valuable.Value = 7;
			Assert.Equal( 7, container.Read( "Count", 0 ) );

			int? seen = null;
			valuable.ValueChanged += ( s, e ) => seen = e.Value;
			container.Write( "Count", 9 );

			Assert.Equal( 9, seen );
			Assert.Equal( 9, valuable.Value );
		}
	}
}
