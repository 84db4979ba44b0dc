/*
 * Reports whether the app is on its first run, or its first run after an update. A quirk override
 * can supply each answer; otherwise it comes from whether a marker file exists in a shared
 * per-product data folder. The service subscribes to connection state changes when constructed. On
 * the first transition to Connected, it deletes both marker files, so both flags then read false
 * unless a quirk overrides them. Dispose removes the subscription.
 */
using Foundation.Common.Data;
using Foundation.Common.Diagnostics;
using Foundation.Common.Debugging;
using Velbelor.Windows.Services.Connection;
using Foundation.Extensions;
using NLog;
using System;
using System.Globalization;
using System.IO;

namespace Velbelor.Windows.Services.FirstRun
{
    internal sealed class FirstRunService : IFirstRunService, IDisposable
    {
        private static readonly ILogger _logger;
        private static readonly QuirkContainer _quirks;
        private static readonly string _firstRunStateDir;
        /// <summary>
        /// Per-instance guard so the marker files are deleted at most once, on the first Connected
        /// state this instance sees.
        /// </summary>
        private bool _firstVpnConnection;
        private readonly IConnectionService _connectionService;

        public FirstRunService(IConnectionService connectionService)
        {
            if (connectionService == null)
            {
                throw new ArgumentNullException("connectionService");
            }
            _connectionService = connectionService;
            // The subscription keeps this instance reachable from the connection service until
            // Dispose removes it.
            ConnectionService.StateChanged += HandleStateChanged;
        }

        #region Properties

        private IConnectionService ConnectionService { get { return _connectionService; } }

        public bool FirstRun { get { return GetFirstRunValue("&*4DGd1"); } }
        public bool FirstRunAfterUpdate { get { return GetFirstRunValue("@(4fGd1"); } }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            ConnectionService.StateChanged -= HandleStateChanged;
        }
        #endregion

        #region Helper Methods

        private static string GetFirstRunStateDir()
        {
            try
            {
                // Builds CommonApplicationData\<product name>\FirstRun, a machine-wide location
                // rather than a per-user one.
                return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), typeof(FirstRunService).Assembly.GetProductName()), "FirstRun");
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Can't get the path of a common application data folder.");
                ExceptionPolicy.ReportException(ex);
                // With an empty directory, Path.Combine returns just the file name, so marker
                // lookups and deletes resolve against the working directory.
                return String.Empty;
            }
        }

        private static bool GetFirstRunValue(string firstRunFileName)
        {
            try
            {
                var value = _quirks.Get<bool?>(firstRunFileName);
                // A quirk value, when present, wins over the file check. For example, a quirk of
                // false reports false even if the marker file exists.
                return (value.Value ?? File.Exists(Path.Combine(_firstRunStateDir, firstRunFileName)));
            }
            catch (Exception ex)
            {
                _logger.Error(ex, CultureInfo.InvariantCulture, "Can't check FirstRun value for {0}", firstRunFileName);
                ExceptionPolicy.ReportException(ex);
                // Any failure, including in the quirk lookup, reads as not a first run.
                return false;
            }
        }

        private static void ClearFirstRunValue()
        {
            // Each file is handled in its own try block, so failing to delete one still lets the
            // other be removed. These errors are logged but not passed to ExceptionPolicy.
            foreach (var firstRunFileName in new[] { "&*4DGd1", "@(4fGd1" })
            {
                try
                {
                    var fileName = Path.Combine(_firstRunStateDir, firstRunFileName);
                    if (File.Exists(fileName))
                    {
                        File.Delete(fileName);
                    }
                }
                catch (Exception ex)
                {
                    _logger.Error(ex, "Can't delete FirstRun file {0}", firstRunFileName);
                }
            }
        }

        #endregion Helper Methods

        #region Handle Events

        private void HandleStateChanged(object sender, Foundation.Common.ValueEventArgs<ConnectionState> e)
        {
            if (_firstVpnConnection == false && e.Value == ConnectionState.Connected)
            {
                ClearFirstRunValue();
                _firstVpnConnection = true;
            }
        }

        #endregion

        /// <summary>
        /// _logger is assigned first because GetFirstRunStateDir logs through it when resolving the
        /// folder fails.
        /// </summary>
        static FirstRunService()
        {
            _logger = LogManager.GetCurrentClassLogger();
            _quirks = Quirks.Instance["&*4DGd1"];
            _firstRunStateDir = GetFirstRunStateDir();
        }
    }
}
