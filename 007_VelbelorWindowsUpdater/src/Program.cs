/*
 * Runs one update pass for the installed application. Main takes a machine-wide mutex so that only
 * one updater works at a time. Start then fetches the update configuration, compares the latest
 * version with this assembly's version, and reuses or downloads the installer, checking its MD5
 * against the configured value. When the application is not running, a background thread installs
 * and relaunches it while the STA main thread blocks in a modal loading window; that thread's
 * Environment.Exit ends the process and closes the window. Exit code -1 marks a failed config or
 * download, 0 means nothing to do and 1 means the application is running.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Threading;
using Foundation.Extensions;

namespace Velbelor.Windows.Updater
{
    internal sealed class Program
    {
        private const string MutexName = "Velbelor.Windows.Updater.single.mutex.object";
        private static readonly Mutex Mutex = new Mutex(true, MutexName);

        // object rather than LoadingView: Program then loads without WPF, so under Mono it runs up to the view.
        private static object s_popupLoadingView;
        private static int s_latestVersion;

        [STAThread]
        private static void Main()
        {
            // The first instance already owns the mutex it created, so its zero-timeout wait
            // succeeds; another instance gets false and returns at once.
            var isRunning = !Mutex.WaitOne(TimeSpan.Zero, true);
            if (isRunning)
            {
                return;
            }

            Start();
            Mutex.ReleaseMutex();
        }

        private static void Start()
        {
            var updateConfiguration = new UpdateConfiguration();
            if (!updateConfiguration.DownloadAndParseLatestConfig())
            {
                Environment.Exit(-1);
            }

            s_latestVersion = updateConfiguration.LatestVersion;
            // A latest version equal to or below the local one means there is nothing to install,
            // so the process exits with 0.
            if (s_latestVersion <= GetVelbelorExecutableVersion())
            {
                Environment.Exit(0);
            }

            // A cached installer with a matching checksum skips the download; one with a wrong
            // checksum is deleted inside UpdateFileExists.
            var installerFileExists = UpdateFileExists(s_latestVersion, updateConfiguration.Md5Checksum);
            if (!installerFileExists)
            {
                var validated = DownloadAndValidateUpdateFile(updateConfiguration);
                if (!validated)
                {
                    Environment.Exit(-1);
                }
            }

            if (IsVelbelorRunning())
            {
                Environment.Exit(1);
            }

            // The thread must start before ShowLoading, because ShowDialog blocks this thread
            // until the process exits.
            RunInstallerThread();
            ShowLoading();
        }

        private static void RunInstallerThread()
        {
            new Thread(() =>
            {
                InstallNewVersion();
                OpenVelbelor();
                Environment.Exit(0);
            })
            { IsBackground = true }.Start();
        }

        private static bool DownloadAndValidateUpdateFile(UpdateConfiguration updateConfiguration)
        {
            var downloaded = InstallerDownloader.GetSync(updateConfiguration.LatestVersion, updateConfiguration.UpdateUrl);
            // A successful download alone isn't enough: the file on disk must hash to the
            // configured checksum, compared trimmed and case-insensitively.
            return downloaded &&
                   string.Equals(GetFileMd5Checksum(InstallerDownloader.GetInstallerPath(s_latestVersion)).Trim(),
                       updateConfiguration.Md5Checksum.Trim(),
                       StringComparison.CurrentCultureIgnoreCase);
        }

        private static void ShowLoading()
        {
            var popupLoadingView = new LoadingView();
            s_popupLoadingView = popupLoadingView;
            popupLoadingView.ShowDialog();
        }

        private static void OpenVelbelor()
        {
            var startInfo = new ProcessStartInfo
            {
                Verb = "runas",
                FileName = GetVelbelorExecutorPath(),
                Arguments = "--reason a_update"
            };

            Process.Start(startInfo);
        }

        private static void InstallNewVersion()
        {
            var installFilePath = InstallerDownloader.GetInstallerPath(s_latestVersion);
            var process = Process.Start(new ProcessStartInfo
            {
                Arguments = " /s /v\"/qn\"",
                FileName = installFilePath,
                Verb = "runas"
            });

            process?.WaitForExit();

            // Only when the installer exits with code 0 is it deleted, and a failed delete is
            // ignored so the relaunch still happens.
            if (process != null && process.ExitCode == 0)
            {
                try
                {
                    File.Delete(installFilePath);
                }
                catch
                {
                }
            }
        }

        private static bool IsVelbelorRunning()
        {
            var file = new FileInfo(GetVelbelorExecutorPath());
            var velbelorDirectoryName = file.DirectoryName;
            if (string.IsNullOrWhiteSpace(velbelorDirectoryName))
            {
                return false;
            }

            // Only processes named Velbelor whose main module lives in the install directory
            // count, so a same-named program elsewhere doesn't block the update.
            var velbelor = Process
                            .GetProcessesByName("Velbelor")
                            .FirstOrDefault(p => p.MainModule.FileName.StartsWith(velbelorDirectoryName, StringComparison.CurrentCultureIgnoreCase));

            return velbelor != null;
        }

        private static bool UpdateFileExists(int version, string md5Checksum)
        {
            var setupFilePath = InstallerDownloader.GetInstallerPath(version);
            if (!File.Exists(setupFilePath))
            {
                return false;
            }

            var checksum = GetFileMd5Checksum(setupFilePath).Trim();
            var isVerified = string.Equals(checksum, md5Checksum.Trim(), StringComparison.CurrentCultureIgnoreCase);
            if (isVerified)
            {
                return true;
            }

            File.Delete(setupFilePath);
            return false;
        }

        private static string GetFileMd5Checksum(string filePath)
        {
            using (var md5 = MD5.Create())
            {
                using (var fileStream = File.OpenRead(filePath))
                {
                    // Produces uppercase hex without separators; for example, bytes 0A 1B give
                    // 0A1B.
                    return BitConverter.ToString(md5.ComputeHash(fileStream)).Replace("-", string.Empty);
                }
            }
        }

        private static int GetVelbelorExecutableVersion()
        {
            // Reads the version of this updater's own assembly, not of the installed executable.
            var assembly = typeof(Program).Assembly;
            var velbelorVersion = assembly.GetFileVersion().ToString();
            if (string.IsNullOrWhiteSpace(velbelorVersion))
            {
                velbelorVersion = assembly.GetAssemblyVersion();
            }

            // Dots are dropped and the digits read as one number, so 1.2.3 becomes 123; a string
            // that doesn't parse yields 0, so any positive latest version triggers an update.
            if (int.TryParse(velbelorVersion.Replace(".", string.Empty), out var version))
            {
                return version;
            }

            return 0;
        }

        private static string GetVelbelorExecutorPath()
        {
            // On a 64-bit system the application is expected under the 32-bit Program Files
            // folder.
            var programFilesPath = Environment.Is64BitOperatingSystem
                ? Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86)
                : Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);

            var velbelorExecutorPath = Path.Combine(programFilesPath, "Velbelor", "Velbelor.exe");
            return velbelorExecutorPath;
        }
    }
}
