/*
 * Reports first run and first run after update from marker files "firstrun" and "firstrun_update"
 * in a config folder under common application data. Both markers are deleted the first time the
 * connection reaches Connected. A debug quirk container can override either check. Failures in
 * finding the folder, checking or deleting are logged rather than thrown, and a failed check
 * reports false.
 */
namespace Velbelor.Windows.Services.FirstRun
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using Foundation.Annotations;
    using Foundation.Common;
    using Foundation.Common.Debugging;
    using Foundation.Common.Diagnostics;
    using Foundation.Extensions;
    using NLog;
    using Velbelor.Windows.Services.Connection;

    internal sealed class FirstRunService : IFirstRunService, IDisposable
    {
        private const string FirstRunEntryName = "firstrun";
        private const string FirstRunUpdateEntryName = "firstrun_update";

        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Lookups use the entry names as keys, so each marker check can be forced true or false
        /// here.
        /// </summary>
        private static readonly QuirkContainer DebugConfiguration = Quirks.Instance["firstrun"];

        /// <summary>
        /// Computed once, when the type is first used. On failure it is empty, and Path.Combine
        /// then yields bare entry names that resolve against the current directory.
        /// </summary>
        private static readonly string ConfigDirectory = GetConfigDirectory();

        /// <summary>
        /// Set after the first Clear, so later Connected events do nothing.
        /// </summary>
        private bool _cleared;

        public FirstRunService(IConnectionService connectionService)
        {
            ConnectionService = Check.NotNull(connectionService, nameof(connectionService));
            ConnectionService.StateChanged += HandleStateChanged;
        }

        private IConnectionService ConnectionService { get; }

        /// <summary>
        /// Gets value indication whether this is first run.
        /// This value is 'true' when the separate 1st run configuration file exists.
        /// </summary>
        public bool FirstRun
        {
            get { return Exists(FirstRunEntryName); }
        }

        /// <summary>
        /// True while the "firstrun_update" marker exists, or when the quirk forces it.
        /// </summary>
        public bool FirstRunAfterUpdate
        {
            get { return Exists(FirstRunUpdateEntryName); }
        }

        public void Dispose()
        {
            ConnectionService.StateChanged -= HandleStateChanged;
        }

        private static string GetConfigDirectory()
        {
            try
            {
                string commonAppDataDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                string productName = Foundation.Common.SystemExtensions.GetProductName(typeof(FirstRunService).Assembly);
                // Example: a common application data folder of C:\ProgramData gives
                // C:\ProgramData\<product name>\config.
                string configDirectory = Path.Combine(Path.Combine(commonAppDataDir, productName), "config");
                return configDirectory;
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "Failed to get config directory path.");
                ExceptionPolicy.ReportException(ex);
                return string.Empty;
            }
        }

        private static bool Exists(string entry)
        {
            try
            {
                // A null quirk value means no override, so the file check decides. A set value
                // wins even when the file exists.
                bool? exists = DebugConfiguration.Get<bool?>(entry).Value;
                return exists ?? File.Exists(Path.Combine(ConfigDirectory, entry));
            }
            catch (Exception ex)
            {
                Logger.Error(ex, CultureInfo.InvariantCulture, "Failed to check whether config entry '{0}' exists.", entry);
                ExceptionPolicy.ReportException(ex);
                return false;
            }
        }

        private static void Clear()
        {
            // Both markers are cleared together, so after the first connection neither property
            // reports true unless a quirk forces it.
            var entries = new[] { FirstRunEntryName, FirstRunUpdateEntryName };
            foreach (string entry in entries)
            {
                // Each entry has its own try, so a failure deleting one marker still lets the
                // other be attempted.
                try
                {
                    string entryPath = Path.Combine(ConfigDirectory, entry);
                    if (File.Exists(entryPath))
                    {
                        File.Delete(entryPath);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error(ex, "Failed to delete the file: '{0}'", entry);
                }
            }
        }

        private void HandleStateChanged(object sender, ValueEventArgs<ConnectionState> e)
        {
            // _cleared is set even when a deletion failed, so this instance does not retry.
            if (!_cleared && e.Value == ConnectionState.Connected)
            {
                Clear();
                _cleared = true;
            }
        }
    }
}
