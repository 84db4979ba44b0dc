/*
 * Downloads a version's installer into a shared folder under common application data. Get runs
 * GetSync on a background thread and reports the boolean result through OnDownloaderStatusChange.
 * GetSync holds a named wait handle while it prepares the folder, parses the URL and downloads, so
 * callers using that name run one at a time.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace Velbelor.Windows.Logic.Updater
{
    public class InstallerDownloader
    {
        private const string StorageFolderName = "VPNClient";

        public delegate void DownloaderStatusHandler(bool isSuccessful);
        public event DownloaderStatusHandler OnDownloaderStatusChange;

        public void Get(int newVersionCode, string downloadUrl)
        {
            // The event is raised on the new thread, so handlers run off the caller's thread, and
            // the background flag lets the process exit without waiting for the download.
            new Thread(() => OnDownloaderStatusChange?.Invoke(GetSync(newVersionCode, downloadUrl))) { IsBackground = true }.Start();
        }

        public static bool GetSync(int newVersionCode, string downloadUrl)
        {
            // The handle is created signaled and auto-reset, so the first WaitOne passes and
            // clears it, and each Set lets one waiter through.
            var mutex = new EventWaitHandle(true, EventResetMode.AutoReset, App.KernelObjectName);
            mutex.WaitOne();

            string folderPath = GetStoragePath();
            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }

            Uri uri;

            try
            {
                uri = new Uri(downloadUrl);
            }
            catch
            {
                // The handle is released before the early return for a URL that does not parse.
                mutex.Set();
                return false;
            }

            bool isDone = DownloadFile(GetInstallerPath(newVersionCode), uri);
            mutex.Set();
            return isDone;
        }

        public static string GetInstallerPath(int newVersionCode)
        {
            // Version code 42 gives VPNClient42.exe inside the installers folder.
            string exeName = "VPNClient" + newVersionCode + ".exe";
            return Path.Combine(GetStoragePath(), exeName);
        }

        private static bool DownloadFile(string path, Uri downloadUrl)
        {
            // An existing file at this path counts as done without being downloaded again or
            // checked.
            if (File.Exists(path))
            {
                return true;
            }

            try
            {
                new WebClient().DownloadFile(downloadUrl, path);
                return true;
            }
            catch
            {
                // Any download exception is reported only as false.
                return false;
            }
        }

        private static string GetStoragePath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), StorageFolderName, "installers");
        }
    }
}
