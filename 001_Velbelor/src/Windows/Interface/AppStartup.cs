/*
 * Sets up exception handling and TLS, parses the command line, then deals with the custom URI
 * protocol before running Startup. If this process registers as the URI handler and was given a
 * URI, a timer waits for a handler to attach and then passes the URI on. Otherwise an existing
 * handler, if one is found, gets the URI and the process exits. Startup runs only when no other
 * instance is running.
 */
namespace Velbelor.Windows.Interface {
    /// <summary>The application startup.</summary>
    internal static class AppStartup {
        #region Static Methods

        private static void HandleUri(Options options) {
            using (var singleInstance = new Foundation.Common.Threading.LimitSingleInstance("VelbelorSingleInstance")) {
                // Returns without starting the interface if another instance is already running.
                if (singleInstance.IsAnotherInstanceRunning()) {
                    return;
                }
                HandleUriInstanceMode(options);
            }
        }

        private static void HandleUriInstanceMode(Options options) {
            new Startup(options).Run();
        }

        /// <summary>Main.</summary>
        /// <param name="args">The command line arguments.</param>
        [System.STAThread]
        public static void Main(string[] args) {
            Foundation.Diagnostics.ExceptionPolicy.Setup();
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12; var options = OptionsParser.Parse(args);

            #region Uri Handler Tasks

            RegisterUriHandler(options);

            #endregion

            HandleUri(options);
            Foundation.Diagnostics.ExceptionPolicy.Teardown();
        }

        private static void RegisterUriHandler(Options options) {
            if (Velbelor.Windows.Logic.CustomProtocol.UriHandler.Register()) {
                if (options.GetVelbelorUri() != null) {
                    // Ticks after 1000 ms and then every 1000 ms; each tick returns until
                    // HasUriHandlerAttached is true, then disposes the timer so the URI is handled
                    // once.
                    UriCheck = new System.Threading.Timer(state => {
                        var uriHandler = new Velbelor.Windows.Logic.CustomProtocol.UriHandler();
                        if (!Velbelor.Windows.Logic.CustomProtocol.UriHandler.HasUriHandlerAttached) {
                            return;
                        }
                        UriCheck.Dispose();
                        UriCheck = null;
                        uriHandler.HandleUri(options.GetVelbelorUri());
                    }, null, 1000, 1000);
                }
                return;
            }
            var handler = Velbelor.Windows.Logic.CustomProtocol.UriHandler.GetHandler();
            if (handler == null) {
                return;
            }
            if (options.GetVelbelorUri() != null) {
                handler.HandleUri(options.GetVelbelorUri());
            }
            // Exits with code 0, so this process never reaches HandleUri or Startup.
            System.Environment.Exit(0);
        }

        #endregion

        #region Fields

        private static System.Threading.Timer UriCheck;

        #endregion
    }
}
