/*
 * Bootstraps the WPF application on Prism with a Unity container and ties together single-instance
 * control, service startup and shutdown, and exception reporting. OnStartup sets up exception
 * policy and networking, handles command-line arguments, and leaves early when another instance
 * owns the lock; otherwise Prism builds the container, modules and shell before OnInitialized
 * starts the services and opens the main window. Closing runs through ShuttingDownEvent into
 * OnCloseApplication, which stops IPC, checks for updates, tears services down in order and exits
 * with code 0. The mIpcStopped flag lets both close paths call StopVelbelorIpc safely. Handled
 * exceptions are logged, and in RELEASE builds they are also tracked; AppDomain-level ones trigger
 * a restart.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Velbelor.Windows.Dialogs;
using Velbelor.Windows.Dialogs.Service;
using Velbelor.Windows.Infrastructure;
using Velbelor.Windows.Infrastructure.Decorator;
using Velbelor.Windows.Infrastructure.Initialization;
using Velbelor.Windows.Interface.CustomProtocol;
using Velbelor.Windows.Infrastructure.Events;
using Velbelor.Windows.Interface.Helpers;
using Velbelor.Windows.Interface.Tracking;
using Velbelor.Windows.Interface.ViewModels;
using Velbelor.Windows.Interface.Windows;
using Velbelor.Windows.Sdk;
using Velbelor.Windows.Sdk.Tracking;
using Velbelor.Windows.Services;
using Velbelor.Windows.Services.Analytics;
using Velbelor.Windows.Services.Connection;
using Velbelor.Windows.Services.GlobalProperties;
using Velbelor.Windows.Services.Kochava;
using Velbelor.Windows.Services.Power;
using Velbelor.Windows.Services.Updater;
using Velbelor.Windows.Services.VpnOptions;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Common.Debugging;
using Foundation.Common.Diagnostics;
using Foundation.Common.Threading;
using Foundation.Common.Tracking;
using NLog;
using Prism.Events;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Unity;
using Unity;
using ILogger = NLog.ILogger;

namespace Velbelor.Windows.Interface
{
	/// <summary>
	/// Interaction logic for VelbelorApplication.xaml
	/// </summary>
	public sealed partial class VelbelorApplication
	{
		static readonly ILogger _log = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Created in CheckIfSingleInstance and disposed, with its event unhooked, by
		/// StopVelbelorIpc.
		/// </summary>
		LimitSingleInstance mSingleInstance;
		/// <summary>
		/// Filled in OnStartup; TrackAppStart reads its Reason later, so it must be parsed before
		/// OnInitialized runs.
		/// </summary>
		StartupArgs mStartupArgs;
		/// <summary>
		/// Set on the first StopVelbelorIpc call so that OnCloseApplication and OnExit do not both
		/// dispose the lock and unregister the URI handler.
		/// </summary>
		bool mIpcStopped;

		[SuppressMessage( "Style", "IDE0060:Remove unused parameter", Justification = "We need a warmup."), MethodImpl( MethodImplOptions.NoInlining )]
		static void Warmup()
		{
			// Opens and closes a throwaway tooltip once, before Prism creates any window.
			var tooltip                   = new ToolTip();
			tooltip.IsOpen                = true;
			tooltip.IsOpen                = false;
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		static void CheckInnerCycleTrace()
		{
			// When the quirk is on, trace level is enabled for every logging rule; OnInitialized
			// calls this before any service is initialized.
			if( Quirks.Instance.Get<bool>( QuirkNames.ShowLogOnStartup ).Value )
			{
				Logging.EnableLevelForAllRules( LogLevel.Trace );
			}
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		void InitializeGlobalProperties() => Container.Resolve<IGlobalPropertiesService>().Initialize();

		[MethodImpl( MethodImplOptions.NoInlining )]
		void InitializePowerMode()
		{
			var powerModeService          = Container.Resolve<IPowerModeService>();
			powerModeService.Initialize();
			// Set after Initialize, so reconnect-after-resume is on whenever the service is
			// running.
			powerModeService.ReconnectAfterResume = true;
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		void InitializeVpnOptions() => Container.Resolve<IVpnOptionsInitializer>().Initialize();

		/// <summary>
		/// Called when app was exited.
		/// </summary>
		[MethodImpl( MethodImplOptions.NoInlining )]
		void OnExit( object sender, ExitEventArgs e )
		{
			_log.Info( "Closing app." );

			StopVelbelorIpc();
			ExceptionManager.RemoveExceptionHandler( OnExceptionHandled );
			ExceptionPolicy.Teardown();
		}

		/// <summary>
		/// Raises the <see cref="E:System.Windows.Application.Startup" /> event.
		/// </summary>
		/// <param name="e">A <see cref="T:System.Windows.StartupEventArgs" /> that contains the event data.</param>
		[MethodImpl( MethodImplOptions.NoInlining )]
		protected override void OnStartup( StartupEventArgs e )
		{
			Guard.VerifyArgumentNotNull( e, nameof( e ) );

			_log.Info( "Startup app." );

			// Paired with ExceptionPolicy.Teardown in OnExit.
			ExceptionPolicy.Setup();

			// Process-wide setting for ServicePointManager connections, made before any service
			// issues a request.
			System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls
			                                                  | System.Net.SecurityProtocolType.Tls11
			                                                  | System.Net.SecurityProtocolType.Tls12;

			mStartupArgs                  = StartupArgsParser.Parse( e.Args );

			// Runs before the single-instance check, so every launch processes its custom URI,
			// including a launch that then shuts down.
			UriHandler.Process( mStartupArgs.CustomUri );

			// A second instance returns before base.OnStartup, so Prism never builds the container
			// or shell in that process.
			if( !CheckIfSingleInstance() ) return;

			Warmup();

			base.OnStartup( e );
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		bool CheckIfSingleInstance()
		{
			mSingleInstance               = new LimitSingleInstance( "VelbelorSingleInstance" );
			if( mSingleInstance.IsAnotherInstanceRunning() )
			{
				// Shutdown is requested and OnStartup returns false through this method; no
				// further startup work runs.
				Shutdown();
				return false;
			}
			// A later launch raises this event here, and the handler asks the running app to show
			// its main window.
			mSingleInstance.SecondInstanceStart += OnSecondInstance;
			return true;
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		void OnSecondInstance( object sender, EventArgs e )
		{
			Container.Resolve<IEventAggregator>()
			         .GetEvent<OpenMainWindowEvent>()
			         .Publish();
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		protected override void RegisterTypes( IContainerRegistry containerRegistry )
		{
			// Registers the container itself so components can resolve it as IContainerProvider.
			containerRegistry.RegisterInstance<IContainerProvider>( Container );

			containerRegistry.RegisterSingleton<NotifyIconViewModel>();
			// The window's view model shows and hides the dialog area; one instance serves the shell
			// and IDialogVisibility (DialogService, which the dialogs module registers, needs it).
			containerRegistry.RegisterSingleton<MainWindowViewModel>();
			containerRegistry.RegisterSingleton<IDialogVisibility, MainWindowViewModel>();
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		protected override Window CreateShell() => Container.Resolve<Shell>();

		/// <summary>
		/// Raises the <see cref="E:System.Windows.Application.Initialized" /> event.
		/// </summary>
		[SuppressMessage( "Microsoft.Performance", "CA1506:AvoidExcessiveClassCoupling" )]
		[MethodImpl( MethodImplOptions.NoInlining )]
		protected override void OnInitialized()
		{
			// The handler is hooked first so failures during the following initialization steps
			// are logged and reported.
			ExceptionManager.AddExceptionHandler( OnExceptionHandled );
			SubscribeEvents();
			CheckInnerCycleTrace();
			InitializeGlobalProperties();
			// The three Task.Run calls are started without awaiting; the other steps run in order
			// on the UI thread.
			Task.Run( TrackInstallerEvents );
			TrackAppStart();
			Task.Run( InitializeMetaParameters );
			InitializeVpnOptions();
			InitializePowerMode();
			Task.Run( CheckForUpdates );

			// Calls the base implementation only when Prism has set a main window.
			if( MainWindow != null ) base.OnInitialized();
			
			// Publishes the same event a second launch triggers, so the main window opens at the
			// end of startup.
			Container.Resolve<IEventAggregator>()
			         .GetEvent<OpenMainWindowEvent>()
			         .Publish();
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		void SubscribeEvents()
		{
			Container.Resolve<IEventAggregator>()
			         .GetEvent<ShuttingDownEvent>()
			         .Subscribe( OnCloseApplication, ThreadOption.UIThread );
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		[SuppressMessage( "Microsoft.VisualStudio.Threading.Analyzers", "VSTHRD100:Avoid async void methods" )]
		async void OnCloseApplication()
		{
			_log.Info( "Closing application." );

			StopVelbelorIpc();

			// After ConfigureAwait(false) the rest of the method may run off the UI thread, which
			// is why ShutdownWithCode checks dispatcher access.
			await CheckForUpdates().ConfigureAwait( false );

			await ShutdownApplication().ConfigureAwait( false );

			// Reached only if both awaits complete without throwing; CheckForUpdates catches its
			// own errors.
			ShutdownWithCode( 0 );
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		async Task ShutdownApplication()
		{
			_log.Trace( "Shutting down services." );

			Container.Resolve<IVpnOptionsInitializer>().Dispose();

			Container.Resolve<IPowerModeService>().Teardown();

			var eventQueue = Container.Resolve<IEventQueue>();

			var connectionService = Container.Resolve<IConnectionService>();
			// Only an active connection is stopped, with the reason "ApplicationClosing".
			if( connectionService.State == ConnectionState.Connected ) await connectionService.Stop( "ApplicationClosing" ).ConfigureAwait( false );

			// The queue is flushed before it is disposed so queued events are sent first; disposal
			// happens only if it implements IDisposable.
			await eventQueue.Flush().ConfigureAwait( false );
			await Task.Run( () => { (eventQueue as IDisposable)?.Dispose(); } ).ConfigureAwait( false );
			// The registry finalizer runs last, after every other service has been torn down.
			await Container.Resolve<IServiceRegistryFinalizer>().Execute().ConfigureAwait( false );
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		void TrackAppStart()
		{
			var appStart                  = DataContract.Create<IAppStartEvent>();
			appStart.Reason               = mStartupArgs.Reason;
			Container.Resolve<IMetaEventTracker>().Track( appStart );
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		async Task InitializeMetaParameters()
		{
			await Container.Resolve<IKochavaService>().TryTrackAsync();
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		async Task TrackInstallerEvents()
		{
			await Container.Resolve<InstallerEventsTracker>().TrackAllFromStorageAsync();
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		void OnExceptionHandled( ExceptionInfo exceptionInfo )
		{
			_log.Error( CultureInfo.InvariantCulture, "Exception [{0}] StackTrace [{1}] Origin [{2}]",
			            exceptionInfo.ExceptionObject.GetType(), exceptionInfo.StackTrace, exceptionInfo.Origin );
			ReportAppException( exceptionInfo );
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		async Task CheckForUpdates()
		{
			_log.Trace( nameof( CheckForUpdates ) );
			try
			{
				// Failures are reported and logged but never rethrown, so the close sequence in
				// OnCloseApplication continues.
				await Container.Resolve<IUpdaterService>().StartUpdater( true ).ConfigureAwait( false );
			}
			catch( Exception e )
			{
				ExceptionPolicy.ReportException( e );
				_log.Error( e, CultureInfo.InvariantCulture, "{method} error", nameof( CheckForUpdates ) );
			}
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		void ShutdownWithCode( int code )
		{
			// Dispatcher.Invoke blocks until Shutdown has run on the UI thread.
			if( Dispatcher.CheckAccess() ) Shutdown( code );
			else
				Dispatcher.Invoke( () => Shutdown( code ) );
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		void StopVelbelorIpc()
		{
			_log.Trace( "IPC teardown." );
			if( mIpcStopped ) return;
			mIpcStopped                   = true;
			// Unhooked before disposal so a later launch can no longer publish OpenMainWindowEvent
			// into a closing app.
			mSingleInstance.SecondInstanceStart -= OnSecondInstance;
			mSingleInstance.Dispose();
			UriHandler.Unregister();
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		protected override void ConfigureModuleCatalog( IModuleCatalog moduleCatalog )
		{
			Guard.VerifyArgumentNotNull( moduleCatalog, nameof( moduleCatalog ) );

			base.ConfigureModuleCatalog( moduleCatalog );

			// Infrastructure and Sdk have no dependencies; the string arrays name the modules each
			// later one needs, with the interface module depending on all four others.
			moduleCatalog.AddModule<InfrastructureModule>();
			moduleCatalog.AddModule<SdkModule>();
			moduleCatalog.RegisterModule<DialogsModule>( new[] { "InfrastructureModule" } );
			moduleCatalog.RegisterModule<ServicesModule>( new[] { "InfrastructureModule", "SdkModule" } );
			moduleCatalog.RegisterModule<InterfaceModule>( new[] { "InfrastructureModule", "DialogsModule", "ServicesModule", "SdkModule" } );
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		protected override IContainerExtension CreateContainerExtension()
		{
			// Both Unity extensions are added to the container before it is returned to Prism.
			var externsion = base.CreateContainerExtension();
			var container  = externsion.GetContainer();
			container.AddNewExtension<InitializableContainerExtension>();
			container.AddNewExtension<DecoratorContainerExtension>();
			return externsion;
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		[Conditional( "DEBUG" )]
		static void ShowCrashReportForm( ExceptionInfo exceptionEntry )
		{
			// The message box is shown from a background task so it does not block the thread that
			// handled the exception.
			Task.Run( () => MessageBox.Show( string.Format( CultureInfo.InvariantCulture, "Exception [{0}] StackTrace [{1}] Origin [{2}]",
			                                                exceptionEntry.ExceptionObject.GetType(), exceptionEntry.StackTrace, exceptionEntry.Origin ) ) );
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		[Conditional( "RELEASE" )]
		void RestartApplication()
		{
			try
			{
				var info                  = new ProcessStartInfo();
				// The arguments are the number 5 followed by the quoted path of the entry
				// assembly.
				info.Arguments            = string.Format( CultureInfo.InvariantCulture, "{0} \"{1}\"", 5, Assembly.GetEntryAssembly()
				                                                                                           .Location );
				info.WindowStyle          = ProcessWindowStyle.Hidden;
				info.CreateNoWindow       = true;
				info.FileName             = "Restarter.exe";
				// The "runas" verb asks Windows to start the restarter executable elevated.
				info.Verb                 = "runas";

				// If starting the process throws, the outer catch logs it and the current app is
				// left running.
				Process.Start( info );

				try
				{
					// Blocks until service shutdown finishes; the process exits with code 0 only
					// when that succeeds, otherwise the failure is logged.
					ShutdownApplication().GetAwaiter().GetResult();
					ShutdownWithCode( 0 );
				}
				catch( Exception e )
				{
					_log.Error( e, CultureInfo.InvariantCulture, "{0} error", nameof( ShutdownApplication ) );
				}
			}
			catch( Exception e )
			{
				_log.Error( e, "Failed to restart application after fatal exception." );
			}
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		[Conditional( "RELEASE" )]
		void ReportAppException( ExceptionInfo exceptionInfo )
		{
			// Calls to this method are removed unless the RELEASE symbol is defined, so other
			// builds only log the exception.
			var tracking = Container.Resolve<IMetaEventTracker>();
			var error    = exceptionInfo.CreateAppError();
			tracking.Track( error );

			// Only fatal exceptions (unhandled in the AppDomain) restart the app; other exceptions are
			// reported and the app keeps running.
			if( exceptionInfo.Path == ExceptionPath.AppDomain )
			{
				RestartApplication();
			}
		}
	}
}
