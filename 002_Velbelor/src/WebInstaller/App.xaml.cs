/*
 * Builds the installer's object graph in the constructor: logger, product info, web event tracker,
 * environment, file system, request client, state manager and view model. It also records a start
 * event. OnStartup shows the main window bound to the view model and runs the state manager on a
 * separate thread. OnExit and both unhandled-exception handlers share one pattern: log, track an
 * end event, and wait up to five seconds for tracking to finish. The tracker is one object held
 * under two interfaces, so events sent through _tracker are the ones WaitTrackFinish waits on.
 */
using Velbelor.Installer.Shared;
using Velbelor.WebInstaller.Views;
using Foundation.Installer.Common;
using Foundation.Installer.Common.Logging;
using Foundation.Installer.Common.ServiceDiscovery;
using Foundation.Installer.Common.Tracking;
using System;
using System.Collections.Generic;
using System.Windows;
using Vpn.WebInstaller.Common.Local;
using Vpn.WebInstaller.Common.Local.Implementations;
using Vpn.WebInstaller.Common.Local.Interfaces;
using Vpn.WebInstaller.Common.Mvvm;
using Vpn.WebInstaller.Common.StateMachine;
using Vpn.WebInstaller.Common.StateMachine.UINotifier;
using Vpn.WebInstaller.Common.Tracking;
using Vpn.WebInstaller.Common.Web;
using Environment = Vpn.WebInstaller.Common.Local.Implementations.Environment;
using EnvironmentInfoProvider = Vpn.WebInstaller.Common.Tracking.EnvironmentInfoProvider;
using IEnvironment = Vpn.WebInstaller.Common.Local.Interfaces.IEnvironment;
using IFileSystem = Vpn.WebInstaller.Common.Local.Interfaces.IFileSystem;
using IProductInfo = Vpn.WebInstaller.Common.Tracking.IProductInfo;
using ServiceDiscoveryProductInfo = Vpn.WebInstaller.Common.Tracking.ServiceDiscoveryProductInfo;

namespace Velbelor.WebInstaller
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public sealed partial class App : Application, IDisposable
    {
        private readonly ILogger _logger;
        /// <summary>
        /// Same instance as _webEventTracker (assigned in the constructor), used through the
        /// general tracking interface for Track calls.
        /// </summary>
        private readonly IEventTracker _tracker;
        private readonly IWebEventTracker _webEventTracker;
        private readonly MainViewModel _mainViewModel;
        private readonly StateManager _stateManager;
        /// <summary>
        /// Passed to the state manager and to each critical-error notification, so error views
        /// resolve their resources from one place.
        /// </summary>
        private readonly Uri _resourceUri = new Uri(StringPool.Strings.itRyxKUh5p(38));
        private readonly ThreadingService _threadingService;
        private readonly ViewNotifier _viewNotifier;
        private readonly Environment _environment;

        /// <summary>
        /// Order matters here: the logger must exist before the properties service and tracker that
        /// take it, and _environment must exist before the file system and state manager.
        /// </summary>
        public App()
        {
            // Captures the dispatcher of the thread running this constructor, which the
            // environment and view model use to reach the UI.
            var dispatcherService = new DispatcherService(System.Windows.Threading.Dispatcher.CurrentDispatcher);
            _threadingService = new ThreadingService();

            var productInfo = new ProductInfo(
                StringPool.Strings.itRyxKUh5p(162),
                StringPool.Strings.itRyxKUh5p(184),
                StringPool.Strings.itRyxKUh5p(222));
            _logger = new FileSystemLogger(
                StringPool.Strings.itRyxKUh5p(228), productInfo.Version.ToString());
            var globalPropertiesService = new GlobalPropertiesService(
                new EnvironmentInfoProvider(_logger),
                productInfo,
                _logger);
            _webEventTracker = new WebEventTracker(
                webRequestFactory: new WebRequestFactory(),
                logger: _logger,
                trackingDomainsProvider: new TrackingDomainsProvider(
                    logger: _logger,
                    trackingApiCallSource: new TrackingApiCallSource(),
                    productInfo: new ServiceDiscoveryProductInfo(
                        StringPool.Strings.itRyxKUh5p(162),
                        productInfo.Version.ToString(3),
                        productInfo.DeviceHash),
                    resourcesProvider: new ServiceDiscoveryResourceProvider()),
                globalPropertiesService: globalPropertiesService);
            _tracker = _webEventTracker;
            _environment = new Environment(dispatcherService);

            var fileSystem = new FileSystem(_environment, _logger);
            var requests = new Requests(
                StringPool.Strings.itRyxKUh5p(162),
                string.Empty,
                productInfo.DeviceHash,
                _environment.AppVersion,
                _logger,
                fileSystem);
            var installerDownloader = new InstallerDownloader();

            // Handlers are attached before the start event is tracked, so failures anywhere later
            // in the app's lifetime are logged and tracked; Dispose detaches them.
            AppDomain.CurrentDomain.UnhandledException += AppDomainUnhandledException;
            Current.DispatcherUnhandledException += DispatcherUnhandledException;
            // Start event; OnExit and the crash handlers send the same event name, differing only
            // in the values under the same key.
            _tracker.Track(StringPool.Strings.itRyxKUh5p(276), new Dictionary<string, object>
            {
                {
                    StringPool.Strings.itRyxKUh5p(306),
                    StringPool.Strings.itRyxKUh5p(322)
                },
            });
            _viewNotifier = new ViewNotifier(_threadingService);
            _stateManager = new StateManager(
                StringPool.Strings.itRyxKUh5p(162),
                requests,
                fileSystem,
                _environment,
                _logger,
                _tracker,
                globalPropertiesService,
                _viewNotifier,
                installerDownloader,
                _resourceUri);

            // Shares the state manager's view notifier, which is how state changes and critical
            // errors reach the bound UI.
            _mainViewModel = new MainViewModel(dispatcherService, _viewNotifier);
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            MainWindow = new MainWindow
            {
                DataContext = _mainViewModel,
            };
            MainWindow.Show();
            // The state machine runs off the UI thread so the window stays responsive. Failures
            // are caught here, shown to the user, and end the app with exit code -1.
            _threadingService.StartNewThread(() =>
            {
                try
                {
                    _stateManager.ToState();
                }
                catch (Exception exception)
                {
                    var logString = StringPool.Strings.itRyxKUh5p(860) + ExitString(exception.ToString());
                    _logger.Log(logString);
                    _viewNotifier.InvokeCriticalError(
                        StringPool.Strings.itRyxKUh5p(614), _resourceUri);
                    // Synchronous shutdown triggers OnExit, which records Math.Abs(-1) = 1 as the
                    // exit code.
                    _environment.ShutDownApplication(exitCode: -1, async: false);
                }
            }, throwExceptionsInThreadExit: true);
        }

        /// <summary>
        /// Called from OnExit after tracking has been flushed, so the tracker is disposed only once
        /// pending events had their chance to send.
        /// </summary>
        public void Dispose()
        {
            _mainViewModel.Dispose();
            _stateManager.Dispose();
            (_tracker as IDisposable)?.Dispose();

            AppDomain.CurrentDomain.UnhandledException -= AppDomainUnhandledException;
            Current.DispatcherUnhandledException -= DispatcherUnhandledException;
        }

        protected override void OnExit(ExitEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException(nameof(e));
            }

            // Skips the end event when the installation end was already reported elsewhere, so one
            // run does not produce two end events. The value depends on whether the environment
            // was shut down, and a negative exit code is sent as positive (-1 becomes 1).
            if (!_environment.IsInstallationEndReported)
            {
                _tracker.Track(StringPool.Strings.itRyxKUh5p(276), new Dictionary<string, object>
                {
                    {
                        StringPool.Strings.itRyxKUh5p(306), (_environment.IsShutDown ?
                            StringPool.Strings.itRyxKUh5p(362) :
                            StringPool.Strings.itRyxKUh5p(340))
                    },
                    {
                        StringPool.Strings.itRyxKUh5p(372), Math.Abs(e.ApplicationExitCode)
                    },
                });
            }

            // Blocks up to five seconds so queued tracking requests can go out before Dispose
            // tears the tracker down.
            WaitTrackFinish();
            Dispose();
            base.OnExit(e);
        }

        /// <summary>
        /// Applies two replacements in turn to exception text before it is logged or tracked; the
        /// second runs on the first's result.
        /// </summary>
        private static string ExitString(string e)
        {
            return e.Replace(
                StringPool.Strings.itRyxKUh5p(396), StringPool.Strings.itRyxKUh5p(402))
                .Replace(StringPool.Strings.itRyxKUh5p(410), StringPool.Strings.itRyxKUh5p(416));
        }

        private void AppDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            var ex = e.ExceptionObject as Exception;
            var logString = StringPool.Strings.itRyxKUh5p(424) + ExitString(ex.ToString());
            _logger.Log(logString);
            // Crash event carrying the log text and a fixed exit code of 1.
            _tracker.Track(StringPool.Strings.itRyxKUh5p(276), new Dictionary<string, object>
            {
                {
                    StringPool.Strings.itRyxKUh5p(306), StringPool.Strings.itRyxKUh5p(362)
                },
                {
                    StringPool.Strings.itRyxKUh5p(508), logString
                },
                {
                    StringPool.Strings.itRyxKUh5p(372), 1
                },
            });
            // The process may end once this handler returns, so the handler waits for tracking
            // here rather than relying on OnExit.
            WaitTrackFinish();
        }

        private void DispatcherUnhandledException(
            object sender,
            System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            var logString = StringPool.Strings.itRyxKUh5p(522) + ExitString(e.Exception.ToString());
            _logger.Log(logString);
            _tracker.Track(StringPool.Strings.itRyxKUh5p(276), new Dictionary<string, object>
            {
                {
                    StringPool.Strings.itRyxKUh5p(306), StringPool.Strings.itRyxKUh5p(362)
                },
                {
                    StringPool.Strings.itRyxKUh5p(508), logString
                },
                {
                    StringPool.Strings.itRyxKUh5p(372), 1
                },
            });
            WaitTrackFinish();
            // Marks the exception handled so WPF does not terminate the process itself. The
            // handler then shows the critical error and shuts down with -1, which runs OnExit.
            e.Handled = true;
            _viewNotifier.InvokeCriticalError(
                StringPool.Strings.itRyxKUh5p(614), _resourceUri);
            _environment.ShutDownApplication(exitCode: -1, async: false);
        }

        private void WaitTrackFinish()
        {
            // The shared five-second cap used by every wait in this class.
            _webEventTracker.WaitTrackFinish(TimeSpan.FromSeconds(5));
        }
    }
}
