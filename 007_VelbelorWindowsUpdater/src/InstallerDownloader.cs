/*
 * Downloads an update installer into a per-machine Updates folder under the common application
 * data directory and names the file by version code. GetSync serializes downloads through a named,
 * machine-wide event, creates the folder if needed, checks that the URL parses and then fetches
 * the file. GetInstallerPath returns the same path to callers that later verify or run the
 * installer.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace Velbelor.Windows.Updater
{
    /// <summary>
    /// Download the new installer. Stores the installer in the shared application data updates folder
    /// </summary>
    internal static class InstallerDownloader
    {
        /// <summary>
        /// Name of the system-wide event shared by every process that calls GetSync.
        /// </summary>
        private const string SingleEventHandler = "Velbelor.Windows.Logic.Updater.SingleEventHandler";

        public static bool GetSync(int newVersionCode, string downloadUrl)
        {
            // The event starts signaled and resets itself, so the first WaitOne passes and clears
            // it; any other caller blocks until Set below.
            using (var singleInstanceEvent = new EventWaitHandle(true, EventResetMode.AutoReset, SingleEventHandler))
            {
                singleInstanceEvent.WaitOne();

                var updatedFolderPath = GetUpdaterFolder();
                if (!Directory.Exists(updatedFolderPath))
                {
                    Directory.CreateDirectory(updatedFolderPath);
                }

                Uri downloadUri;
                try
                {
                    downloadUri = new Uri(downloadUrl);
                }
                catch
                {
                    return false;
                }

                var installerPath = GetInstallerPath(newVersionCode);
                var result = DownloadInstallerFile(installerPath, downloadUri);
                singleInstanceEvent.Set();
                return result;
            }
        }

        public static string GetInstallerPath(int newVersionCode)
        {
            // For version code 123 the file is VelbelorForWindows123.exe in the Updates folder.
            var file = $"VelbelorForWindows{newVersionCode}.exe";
            return Path.Combine(GetUpdaterFolder(), file);
        }

        private static bool DownloadInstallerFile(string installerPath, Uri downloadUrl)
        {
            // An existing file counts as success without any content check; the caller compares
            // the checksum afterwards.
            if (File.Exists(installerPath))
            {
                return true;
            }
            try
            {
                using (var client = new WebClient())
                {
                    client.DownloadFile(downloadUrl, installerPath);
                }
                return true;
            }
            catch
            {
                // Any download error, such as an unreachable host or an unwritable path, is
                // reported as false.
                return false;
            }
        }

        private static string GetUpdaterFolder()
        {
            var commonFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            var path = Path.Combine(commonFolderPath, "Velbelor", "Updates");

            return path;
        }
    }
}
