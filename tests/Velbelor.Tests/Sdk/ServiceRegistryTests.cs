using System;
using System.Collections.Generic;
using System.Linq;
using Foundation.Common.Data;
using Foundation.Common.Data.Persistence;
using Foundation.Composition;
using Foundation.Vpn.Sdk;
using Foundation.Vpn.Sdk.IoC;
using Xunit;

namespace Velbelor.Tests.Sdk
{
	public class ServiceRegistryTests
	{
		[Fact]
		public void RegistryResolvesWhatModulesRegister()
		{
			var flag = Valuable.Create( string.Empty );
			var root = new MemoryDataContainer();
			IServiceRegistry registry = Builder()
				.RegisterRootDataContainer( root )
				.RegisterValueProvider( "Flag", flag )
				.AddToRegistry( ServiceModule.Create( r =>
				{
					r.RegisterSingleton<IStore, Store>();
					r.AppendToSingletonCollection<IContainerScopeService, Starter>();
					// A module's default does not replace what the product registered.
					( (IValueProviderRegistrar)r ).Register( "Flag", Valuable.Create( "default" ) );
				} ) )
				.AddToRegistry( new ConsumerModule() )
				.Build();

			var consumer = registry.GetInstance<Consumer>();
			Assert.Same( registry.GetInstance<IStore>(), consumer.Store );
			Assert.Same( flag, consumer.Flag );
			// A class nothing registered is still built with the registry's keys.
			Assert.Same( flag, consumer.Helper.Flag );
			Assert.Same( flag, registry.GetInstance<IValueProviderCatalog>().Get<string>( "Flag" ) );
			Assert.Same( root.Open( "Settings" ), consumer.Settings );
			Assert.Equal( new[] { typeof( Starter ), typeof( Store ) }, consumer.Parts.Select( p => p.GetType() ) );
			// One implementation type is one singleton, whichever service it is reached through.
			Assert.Same( consumer.Store, consumer.Parts[1] );
			// The scope service was created and initialized by Build, before anything asked for it.
			Assert.Equal( "started", flag.Value );

			Assert.Same( registry, registry.GetInstance<IServiceRegistry>() );
			registry.Dispose();
			Assert.Equal( "stopped", flag.Value );
		}

		[Fact]
		public void DecoratorsWrapInTheOrderTheyAreRegistered()
		{
			IServiceRegistry registry = Builder()
				.AddToRegistry( ServiceModule.Create( r =>
				{
					r.RegisterSingleton<IStore, Store>();
					r.RegisterSingletonDecorator<IStore, Decorator>();
					r.RegisterSingletonDecorator<IStore, OuterDecorator>();
				} ) )
				.Build();

			var outer = Assert.IsType<OuterDecorator>( registry.GetInstance<IStore>() );
			var inner = Assert.IsType<Decorator>( outer.Inner );
			Assert.IsType<Store>( inner.Inner );
		}

		[Fact]
		public void DecoratingAnUnregisteredServiceFails()
		{
			var builder = Builder();

			Assert.Throws<InvalidOperationException>( () => builder.AddToRegistry( ServiceModule.Create( r => r.RegisterSingletonDecorator<IStore, Decorator>() ) ) );
		}

		private static ServiceRegistryBuilder Builder() => new ServiceRegistryBuilder( new TestProductInstance() ).Initialize().RegisterBasicServices();

		public interface IStore { }

		public interface IPart { }

		public sealed class Store : IStore, IPart { }

		public sealed class Decorator : IStore
		{
			public Decorator( IStore inner ) { Inner = inner; }
			public IStore Inner { get; }
		}

		public sealed class OuterDecorator : IStore
		{
			public OuterDecorator( IStore inner ) { Inner = inner; }
			public IStore Inner { get; }
		}

		public sealed class Starter : IContainerScopeService, IPart
		{
			private readonly IValuable<string> mFlag;
			public Starter( [Key( "Flag" )] IValueProvider<string> flag ) { mFlag = (IValuable<string>)flag; }
			public void Initialize() => mFlag.Value = "started";
			public void Dispose() => mFlag.Value = "stopped";
		}

		public sealed class Consumer
		{
			public Consumer( IStore store, IEnumerable<IPart> parts, [Container( "Settings" )] IDataContainer settings, Helper helper )
			{
				Helper = helper;
				Store = store;
				Parts = parts.ToList();
				Settings = settings;
			}

			public IDataContainer Settings { get; }
			public Helper Helper { get; }

			public IStore Store { get; }
			public IReadOnlyList<IPart> Parts { get; }
			[Key( "Flag" )]
			public IValueProvider<string> Flag { get; [Externally] set; }
		}

		public sealed class Helper
		{
			public Helper( [Key( "Flag" )] IValueProvider<string> flag ) { Flag = flag; }
			public IValueProvider<string> Flag { get; }
		}

		private sealed class ConsumerModule : ICompositionModule
		{
			public void Register( ICompositionRegistrar registrar )
			{
				registrar.RegisterSingleton<Consumer>();
				registrar.AppendToSingletonCollection<IPart>( typeof( Starter ) );
				registrar.AppendToSingletonCollection<IPart, Store>();
			}
		}
	}
}
