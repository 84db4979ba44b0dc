using System;
using System.Collections;
using System.Configuration;
using System.Reflection;
using System.Threading.Tasks;
using Foundation.Common.Networking;
using Foundation.Common.Web;
using Foundation.ExtProc.Hydra;
using Foundation.Vpn.Sdk;
using HarmonyLib;
using Microsoft.Win32;
using Prism.Events;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Unity;
using Prism.Unity.Ioc;
using Unity;
using Velbelor.Stubs.Backend;
using Velbelor.Tests.ClientSdk;
using Velbelor.Tests.Vpn;
using Velbelor.Windows.Infrastructure;
using Velbelor.Windows.Infrastructure.Decorator;
using Velbelor.Windows.Infrastructure.Initialization;
using Velbelor.Windows.Interface.Helpers;
using Velbelor.Windows.Sdk;
using Velbelor.Windows.Sdk.Management;
using Velbelor.Windows.Service;
using Velbelor.Windows.Services;
using Xunit;

namespace Velbelor.Tests.Jobs
{
	/// <summary>
	/// The client's container as VelbelorApplication fills it (its CreateContainerExtension, the Prism
	/// services, ConfigureModuleCatalog's modules in start order), with the backend stand-in on the
	/// port of the test settings (App.config) and the engine stand-in hydra.exe next to the tests.
	/// </summary>
	public sealed class ClientFixture : IDisposable
	{
		public ClientFixture()
		{
			typeof( HttpHeaderUtility ).GetField( "s_systemUserAgent", BindingFlags.NonPublic | BindingFlags.Static ).SetValue( null, "Velbelor.Tests" );
			// Under Mono, System.Web (the client's analytics use HttpUtility, later and on other threads)
			// puts its own configuration system in place once, which reads no App.config: it is made to
			// happen here, and the client's is put back.
			Type.GetType( "System.Web.HttpUtility, System.Web, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a" )?.GetMethod( "UrlEncode", new[] { typeof( string ) } )?.Invoke( null, new object[] { "x y" } );
			var configSystem = typeof( ConfigurationManager ).GetField( "configSystem", BindingFlags.NonPublic | BindingFlags.Static );
			if( configSystem?.GetValue( null )?.GetType().Name == "HttpConfigurationSystem" )
				configSystem.SetValue( null, Activator.CreateInstance( typeof( ConfigurationManager ).Assembly.GetType( "System.Configuration.ClientConfigurationSystem" ), true ) );
			// The test host has no entry assembly (the product instance reads its name and version from
			// it); Mono takes the first assembly a domain executes: the engine stand-in, which exits at
			// once without its arguments.
			if( Assembly.GetEntryAssembly() == null )
				AppDomain.CurrentDomain.ExecuteAssembly( System.IO.Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "hydra.exe" ) );
			// Mono's registry (off Windows) shares one handle among the keys open on a path, so closing one
			// closes all (the client opens Software\Velbelor as its data container and again for its
			// device id); the test keeps the handles.
			var handles = typeof( RegistryKey ).Assembly.GetType( "Microsoft.Win32.KeyHandler" )?.GetField( "key_to_handler", BindingFlags.NonPublic | BindingFlags.Static );
			if( handles?.GetValue( null ) is Hashtable table && !( table is KeptHandles ) )
				handles.SetValue( null, new KeptHandles( table ) );
			Backend = new BackendServer( new Uri( ConfigurationManager.AppSettings["ApiBaseAddress"] ).Port );
			Backend.Start();

			var container = new UnityContainerExtension();
			container.GetContainer().AddNewExtension<InitializableContainerExtension>();
			container.GetContainer().AddNewExtension<DecoratorContainerExtension>();
			var catalog = new ModuleCatalog();
			container.RegisterInstance<IContainerExtension>( container );
			container.RegisterInstance<IContainerProvider>( container );
			container.RegisterInstance<IModuleCatalog>( catalog );
			container.RegisterInstance<IEventAggregator>( new EventAggregator() );

			catalog.AddModule<InfrastructureModule>();
			catalog.AddModule<SdkModule>();
			// DialogsModule registers the dialog service and its WPF views only: Mono loads no WPF type.
			catalog.RegisterModule<ServicesModule>( new[] { "InfrastructureModule", "SdkModule" } );
			new Harmony( nameof( ClientFixture ) ).Patch( typeof( global::Foundation.Vpn.Networking.NetworkAdapterInfoService ).GetMethod( "RefreshInfo", BindingFlags.NonPublic | BindingFlags.Instance ), new HarmonyMethod( typeof( ClientFixture ), nameof( NoAdapterInfoRefresh ) ) );
			ModuleManager.Run( catalog, container );
			UseServiceInProcess( container );
			new Harmony( nameof( ClientFixture ) ).Patch( typeof( NetworkAdapterManager ).GetMethod( nameof( NetworkAdapterManager.GetNetworkAdapter ), new[] { typeof( string ) } ), new HarmonyMethod( typeof( ClientFixture ), nameof( NoAdapter ) ) );
			new Harmony( nameof( ClientFixture ) ).Patch( typeof( global::Foundation.Common.Networking.DomainName.Internal.DnsCache ).GetMethod( "Clear" ), new HarmonyMethod( typeof( ClientFixture ), nameof( NoDnsFlush ) ) );
			Container = container;
		}

		internal BackendServer Backend { get; }

		public IContainerProvider Container { get; }

		internal HydraConnectTests.Launcher Engine { get; } = new HydraConnectTests.Launcher();

		public void Dispose() => Backend.Dispose();

		/// <summary>
		/// The client starts its background service through the Windows service manager and talks to it
		/// over net.pipe WCF (Windows-only): in the SDK registry that SdkModule built, the service is found
		/// ready and its channel is the service's own ManagementService in process (files beside the
		/// tests); the management over them is made anew. The service's engine launch is Windows-only
		/// (IsWow64Process, Windows command-line rules): the engine stand-in is started directly.
		/// </summary>
		void UseServiceInProcess( IContainerExtension container )
		{
			var registry = (IServiceRegistry)typeof( ServiceRegistryFinalizer ).GetProperty( "Registry", BindingFlags.NonPublic | BindingFlags.Instance ).GetValue( container.Resolve<IServiceRegistryFinalizer>() );
			var inner = (IUnityContainer)registry.GetType().GetField( "container", BindingFlags.NonPublic | BindingFlags.Instance ).GetValue( registry );
			var communication = new EngineLaunchTests.Communication( new ManagementService( AppDomain.CurrentDomain.BaseDirectory ) );
			var management = new ServiceManagement( communication, new EngineLaunchTests.Launcher( true ) );
			inner.RegisterInstance<IServiceCommunication>( communication );
			inner.RegisterInstance<IServiceManagement>( management );
			inner.RegisterInstance<IHydraLauncher>( Engine );
			container.RegisterInstance<IServiceCommunication>( communication );
			container.RegisterInstance<IServiceManagement>( management );
		}

		/// <summary>The DNS cache flush on connect (FlushDnsOnConnectService) calls dnsapi (Windows-only): it is skipped.</summary>
		static bool NoDnsFlush() => false;

		/// <summary>The adapter info (the firewall takes it) asks iphlpapi (Windows-only) for the primary interface's index: it is not asked.</summary>
		static bool NoAdapterInfoRefresh() => false;

		/// <summary>The adapter lookup asks WMI (Windows-only): it finds no adapter, its answer when none matches.</summary>
		static bool NoAdapter( ref Task<NetworkAdapter> __result )
		{
			__result = Task.FromResult( NetworkAdapter.EmptyAdapter );
			return false;
		}

		sealed class KeptHandles : Hashtable
		{
			public KeptHandles( Hashtable table ) : base( table ) { }

			public override void Remove( object key ) { }
		}
	}

	[CollectionDefinition( "Client" )]
	public sealed class ClientCollection : ICollectionFixture<ClientFixture>
	{
	}
}
