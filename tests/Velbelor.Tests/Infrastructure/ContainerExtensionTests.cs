using Foundation.Composition;
using Prism.Ioc;
using Prism.Unity;
using Prism.Unity.Ioc;
using Unity;
using Velbelor.Windows.Infrastructure.Decorator;
using Velbelor.Windows.Infrastructure.Extensions;
using Velbelor.Windows.Infrastructure.Initialization;
using Xunit;

namespace Velbelor.Tests.Infrastructure
{
	/// <summary>The container the client starts with: Unity behind Prism's registry, with both extensions added.</summary>
	public class ContainerExtensionTests
	{
		static IContainerExtension Container()
		{
			var extension = new UnityContainerExtension();
			extension.GetContainer().AddNewExtension<InitializableContainerExtension>();
			extension.GetContainer().AddNewExtension<DecoratorContainerExtension>();
			return extension;
		}

		[Fact]
		public void BuiltObjectIsInitializedOnceAfterItsDependenciesAreInjected()
		{
			var container = Container();
			container.RegisterSingleton<IStore, Store>();
			container.RegisterSingleton<IScreen, Screen>();

			var screen = (Screen)container.Resolve<IScreen>();
			container.Resolve<IScreen>();

			Assert.Equal( 1, screen.Initialized );
			Assert.True( screen.StoreWasSetWhenInitialized );
		}

		[Fact]
		public void LaterMappingThatTakesTheInterfaceWrapsTheEarlierOne()
		{
			var container = Container();
			container.RegisterSingleton<IConnection, Connection>();
			container.RegisterSingleton( new[] { typeof( ILocation ), typeof( IConnection ) }, typeof( Location ) );

			var connection = container.Resolve<IConnection>();

			var location = Assert.IsType<Location>( connection );
			Assert.IsType<Connection>( location.Inner );
			Assert.Same( connection, container.Resolve<ILocation>() );
		}

		[Fact]
		public void LaterMappingToTheSameTypeServesOneInstanceUnwrapped()
		{
			var container = Container();
			container.RegisterSingleton<IConnection, Connection>();
			container.RegisterSingleton( new[] { typeof( IConnection ), typeof( IStore ) }, typeof( Connection ) );

			Assert.Same( container.Resolve<IConnection>(), container.Resolve<IStore>() );
		}

		public interface IStore { }

		public interface IScreen { }

		public interface IConnection { }

		public interface ILocation { }

		public sealed class Store : IStore { }

		public sealed class Screen : IScreen, IInitializable
		{
			[Dependency]
			public IStore Store { get; set; }

			public int Initialized { get; private set; }

			public bool StoreWasSetWhenInitialized { get; private set; }

			public void Initialize()
			{
				Initialized++;
				StoreWasSetWhenInitialized = Store != null;
			}
		}

		public sealed class Connection : IConnection, IStore { }

		public sealed class Location : ILocation, IConnection
		{
			public Location( IConnection inner ) => Inner = inner;

			public IConnection Inner { get; }
		}
	}
}
