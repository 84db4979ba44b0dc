/*
 * Starts the desktop VPN client and sends crash reports for it. Main sets up the exception policy
 * and TLS, parses the command line, and handles a custom URI before anything else: it either
 * queues the URI for the running app or hands it to another handler and ends the process.
 * Otherwise it runs a single-instance check and then the WPF Shell. OnStartup prepares the VPN
 * SDK, analytics properties, exception reporting and the database in order, then shows the
 * windows. OnExit and the terminating-exception path both stop the VPN.
 */
using Foundation.Common;
using Foundation.Common.Threading;
using Foundation.Diagnostics;
using Foundation.Vpn.VelbeLor;
using System.Threading;
using Velbelor.Windows.Interface.CommandLine;
using Velbelor.Windows.Logic.CustomProtocol;
using NLog;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using Foundation.Vpn;
using Foundation.Vpn.Common;
using Foundation.Vpn.VelbeLor.Gpr;
using Foundation.Vpn.VelbeLor.Identity;
using Foundation.Vpn.VelbeLor.Services;
using Foundation.Vpn.Hydra;
using Microsoft.Win32;
using Velbelor.Windows.Interface.Common;
using Foundation.Common.Data;
using Foundation.Common.Security.Instance;
using Foundation.Vpn.VelbeLor.Configuration;
using Foundation.Vpn.VelbeLor.Kochava;
using Foundation.Vpn.VelbeLor.Settings;
using Velbelor.Windows.Interface.ReportingEvents;

namespace Velbelor.Windows.Interface
{
    static class Program
    {
        /// <summary>
        /// Held in a static field so the polling timer stays referenced until its callback disposes
        /// it.
        /// </summary>
        private static Timer _handleUriTimer;

        [STAThread]
        public static void Main(string[] args)
        {
            // Exception handling is set up before anything else runs. The matching Teardown at the
            // end of Main runs once Run returns, or at once if another instance already holds the
            // lock.
            ExceptionPolicy.Setup();
            // Enables TLS 1.0, 1.1 and 1.2 for connections made through ServicePointManager.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            CommandLineOptions options = CommandLineParser.Parse(args);

            // Runs before the single-instance check because its else branch may forward the URI
            // and end the process without ever reaching RunSingleInstance.
            ProcessUriHandler(options);
            RunSingleInstance(options, InitAndRunApplication);

            ExceptionPolicy.Teardown();
        }

        private static void ProcessUriHandler(CommandLineOptions options)
        {
            if (UriHandler.Register())
            {
                if (options.CustomUri != null)
                {
                    // Due time and period are both 1000 ms. The callback fires every second until
                    // a handler is attached, so a URI given at launch waits until the app can take
                    // it.
                    _handleUriTimer = new Timer(state =>
                    {
                        var uriHandler = new UriHandler();
                        if (UriHandler.HasUriHandlerAttached == false)
                            return;

                        // The timer is disposed before HandleUri so the URI is handled only once,
                        // even though later ticks are already scheduled.
                        _handleUriTimer.Dispose();
                        _handleUriTimer = null;

                        uriHandler.HandleUri(options.CustomUri);
                    }, null, 1000, 1000);
                }
            }
            //in case we were started by the uri handler (outside the main window).
            //What we need to do is forward the message to the main app and exit.
            else
            {
                IUriHandler uriHandler = UriHandler.GetHandler();
                if (uriHandler == null)
                    return;

                if (options.CustomUri != null)
                    uriHandler.HandleUri(options.CustomUri);

                // Don't call Shutdown() because there's not UI yet and we don't want the app to hang around
                Environment.Exit(0);
            }
        }

        private static void RunSingleInstance(CommandLineOptions options, Action<CommandLineOptions> runner)
        {
            // The fixed identifier is shared by every launch of this executable, so a second
            // process sees the first one's lock. Disposing it at the end of the using block, after
            // the shell's Run returns, releases the lock.
            using (var singleInstance = new LimitSingleInstance("41cd3623-e753-45e9-a5d9-6fd6074fc106"))
            {
                // A second instance simply returns, and Main goes straight to Teardown.
                if (singleInstance.IsAnotherInstanceRunning())
                    return;

                runner(options);
            }
        }

        private static void InitAndRunApplication(CommandLineOptions options)
        {
            var shell = new Shell(options);
            shell.Run();
        }
    }

    internal class Shell : Application
    {
        private static readonly ILogger Logger;
        private readonly CommandLineOptions _commandLineOptions;
        /// <summary>
        /// Stays null if the version lookup fails, and the crash report then sends null as
        /// fx_version.
        /// </summary>
        private static readonly string NetFrameworkVersion;

        static Shell()
        {
            Logger = LogManager.GetCurrentClassLogger();
            try
            {
                // Reads the product version of the file holding the core library that
                // System.Object comes from.
                NetFrameworkVersion = FileVersionInfo.GetVersionInfo(typeof(object).Assembly.Location).ProductVersion;
            }
            catch
            {
            }
        }

        /// <summary>
        /// This one mutable user type is shared by the service provider and the main window, so
        /// both see any later change to it.
        /// </summary>
        private readonly Valuable<UserType> _userType = Valuable.Create(UserType.Unknown);

        public Shell(CommandLineOptions options)
        {
            // Merged before anything else so that the windows created in OnStartup can resolve the
            // shared resources.
            InitializeResourceDictionary();

            _commandLineOptions = Guard.VerifyArgumentNotNull(options, nameof(options));

            Utility.LoadConfigurationOverrides();
            // Both handlers are attached here but fire only once Run starts the application.
            Exit += OnExit;
            Startup += OnStartup;
        }

        private void OnStartup(object sender, StartupEventArgs startupEventArgs)
        {
            Logger.Info("Application startup");

            SystemEvents.PowerModeChanged += SystemEvents_PowerModeChanged;

            // The device-hash provider must exist before InitGprGlobalProperties and TrackKochava
            // read VpnSdk.DeviceHash.Value. The service provider must exist before anything calls
            // DisconnectFromVpn.
            VpnSdk.InitializeDeviceHashProvider(InstanceIdFactory.CreateValueProvider("W", @"Software\Velbelor", writeIdInCse: true));
            VpnSdk.InitializeServiceProvider(new BnVpnServiceProvider(_userType, Valuable.Create(GetHydraExecutablePath())));

            InitGprGlobalProperties();
            // Errors raised before this point are not passed to GprExceptionHandler.
            InitExceptionHandling();
            InitDatabase();
            TrackKochava();
            TrackAppStart();
            

            if (FreeTrialWindow.WasTrialWindowShown() == false)
            {
                //before showing any dialogs (which are extremely likely at this point)
                //make sure the application doesn't simply happily exit as soon as any one of them closes
                SafeSetShutdownMode(ShutdownMode.OnExplicitShutdown);

                var freeTrialWindow = new FreeTrialWindow("welcome");
                freeTrialWindow.ShowDialog();

                // put back the normal shutdown mode so that the application exits when main window closes
                SafeSetShutdownMode(ShutdownMode.OnMainWindowClose);
            }

            // The main window gets the same shared user type that was given to the service
            // provider.
            var mainWindow = new MainWindow(_userType);
            mainWindow.Show();
        }

        private void SafeSetShutdownMode(ShutdownMode mode)
        {
            // Once the dispatcher has begun shutting down, the assignment is skipped and the
            // current mode is kept.
            if (!Dispatcher.HasShutdownStarted)
                ShutdownMode = mode;
        }

        private void OnExit(object sender, ExitEventArgs exitEventArgs)
        {
            Logger.Info("Application shutdown");

            // The VPN is stopped before the power-event handler is removed and before the
            // analytics flush.
            DisconnectFromVpn();

            // SystemEvents is static, so the subscription made in OnStartup is removed here.
            SystemEvents.PowerModeChanged -= SystemEvents_PowerModeChanged;

            var task = new Task(async () =>
            {
                await GprHelpers.Flush();
            });
            task.RunSynchronously();
        }

        private void InitExceptionHandling()
        {
            // Ties the exception policy to the UI dispatcher, so exceptions on the UI thread also
            // reach the handlers registered next.
            ExceptionPolicy.Attach(Dispatcher);
            ExceptionManager.AddExceptionHandler(GprExceptionHandler);
        }

        private void InitializeResourceDictionary()
        {
            Resources.MergedDictionaries.Add(new ResourceDictionary
            {
                Source = new Uri("Resources.xaml", UriKind.Relative)
            });
        }

        private void InitDatabase()
        {
            ServiceFactory.GetDatabaseService().CreateDatabase();
        }

        private static void TrackKochava()
        {
            Task.Run(() => KochavaTrackingService.Instance.TryTrackAsync(VpnSdk.DeviceHash.Value));
        }

        private void TrackAppStart()
        {
            GprHelpers.TrackEventAsync(AppStartEvent.Create(_commandLineOptions.Reason));
        }

        /// <summary>
        /// After the machine wakes from sleep the tunnel is torn down, and the user has to connect
        /// again.
        /// </summary>
        private void SystemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            if (e.Mode == PowerModes.Resume)
                DisconnectFromVpn();
        }

        /// <summary>
        /// Turns an unhandled exception into an app_error analytics event. If the exception is
        /// terminating, it also stops the VPN, deletes the settings and configuration files,
        /// relaunches the app and exits.
        /// </summary>
        private void GprExceptionHandler(ExceptionInfo exceptionInfo)
        {
            Logger.Error($"Unhandled exception of type {exceptionInfo.ExceptionObject.GetType()} occured.\nStack: {exceptionInfo.StackTrace}\nSite: {exceptionInfo.Origin}");

            var dictionary = new Dictionary<string, object>();

            var ex = exceptionInfo.ExceptionObject as Exception;
            var baseEx = exceptionInfo.BaseException;

            dictionary["fx_version"] = NetFrameworkVersion;
            dictionary["path"] = exceptionInfo.Path.ToString();
            dictionary["origin"] = exceptionInfo.Origin;
            // A null Origin or string gives a hash of 0 rather than an exception.
            dictionary["origin_hash"] = exceptionInfo.Origin?.GetHashCode() ?? 0;
            dictionary["type"] = exceptionInfo.ExceptionObject.GetType().FullName;
            dictionary["message"] = exceptionInfo.Message;

            var exString = exceptionInfo.ExceptionObject.ToString();
            dictionary["string"] = exString;
            dictionary["string_hash"] = exString?.GetHashCode() ?? 0;

            if (ex != null)
            {
                dictionary["source"] = ex.Source;
                dictionary["code"] = ex.GetHResult();

                // The base_* fields are added only when the payload is a real Exception and
                // BaseException is a different object from it. When the two are the same, only the
                // top-level fields are sent.
                if (baseEx != ex)
                {
                    dictionary["base_type"] = baseEx.GetType().FullName;
                    dictionary["base_message"] = baseEx.Message;
                    dictionary["base_code"] = baseEx.GetHResult();
                    dictionary["base_stack"] = baseEx.StackTrace;
                    dictionary["base_stack_hash"] = baseEx.StackTrace?.GetHashCode() ?? 0;
                }
            }

            GprHelpers.TrackEvent("app_error", dictionary);
                              
            // Only the terminating path resets and restarts the app. For other paths the handler
            // returns once the event has been tracked.
            if (exceptionInfo.Path == ExceptionPath.Terminating)                              
            {                                                                                 
                try                                                                           
                {                                                                             
                    DisconnectFromVpn();                                                      
                    new SettingsService().DeleteSettingFile();                                
                    ConfigurationManager.GetInstance().DeleteConfigFiles();                   
                    // A hidden cmd pings the loopback address twice, about a one-second delay, and
                    // then launches the executing assembly again. The runas verb asks Windows for
                    // elevation.
                    Process.Start(new ProcessStartInfo
                    {
                        Arguments = "/C ping 127.0.0.1 -n 2 && \"" + Assembly.GetExecutingAssembly().Location + "\"",
                        WindowStyle = ProcessWindowStyle.Hidden,
                        CreateNoWindow = true,
                        FileName = "cmd.exe",
                        Verb = "runas"
                    });
                    Environment.Exit(0);                                                      
                }                                                                             
                catch (Exception e)                                                           
                {                                                                             
                    // If any reset step throws, the rest are skipped, nothing is relaunched, and
                    // Environment.Exit is not reached.
                    Logger.Error(e, "Error handling with AppDomain exception."); 
                }                                                                             
            }                                                                                 
        }                                                                                    
        
        /// <summary>
        /// All exceptions are swallowed so that exit, resume and crash handling continue even if
        /// stopping the VPN fails.
        /// </summary>
        private static void DisconnectFromVpn()
        {
            try
            {
                VpnSdk.ServiceProvider.VpnManager.StopVpn();
            }
            catch { }
        }

        private static void InitGprGlobalProperties()
        {
            // device_id is added only when DeviceIdChanged fires later. The four properties below
            // are fixed once at startup.
            Utility.DeviceIdChanged += (sender, deviceId) =>
            {
                GprHelpers.AddGlobalProperty("device_id", deviceId);
            };

            GprHelpers.AddGlobalProperty("af_hash", VpnSdk.DeviceHash.Value);
            GprHelpers.AddGlobalProperty("app_version", Utility.AppVersion);
            GprHelpers.AddGlobalProperty("app_name", Utility.GprAppName);
            GprHelpers.AddGlobalProperty("platform", "Windows");
        }

        /// <summary>
        /// On a 64-bit OS where x64\hydra.exe exists, that path is returned. On a 32-bit OS, or
        /// when it is missing, the x86 path is returned without checking that file.
        /// </summary>
        private static string GetHydraExecutablePath()
        {
            var x86Executable = Path.Combine(Utility.VelbelorRootPath, "x86", "hydra.exe");
            var x64Executable = Path.Combine(Utility.VelbelorRootPath, "x64", "hydra.exe");

            // Use 64 bit version of hydra if OS 64 bit.
            return Environment.Is64BitOperatingSystem && File.Exists(x64Executable)
                ? x64Executable
                : x86Executable;
        }
    }
}
