using NotNullAttribute = Foundation.Annotations.NotNullAttribute;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.Common.Extensions;

namespace Foundation.Common.Shell.Uwp
{
    /// <summary>
    /// Uwp helper.
    /// </summary>
    public static class UwpHelper
    {
        /// <summary>
        /// Start info for Uwp apps.
        /// </summary>
        // ReSharper disable once InconsistentNaming
        private static readonly ProcessStartInfo USER_UWP_START_INFO = new ProcessStartInfo
        {
            UseShellExecute = false,
            CreateNoWindow = true,
            RedirectStandardOutput = true,
            WindowStyle = ProcessWindowStyle.Hidden,
            FileName = "PowerShell",
            Arguments = "chcp 65001 | Get-AppxPackage | Foreach {Write-Output $_.Name;Write-Output \"Publisher: \"$_.Publisher; Write-Output \"InstalledLocation: \" $_.InstallLocation; Write-Output \"Capabilities: \" $_.Capabilities; Write-Output \"PackageFullName: \" $_.PackageFullName; Write-Output \"PackageFamilyName: \" $_.PackageFamilyName; Write-Output \"\"}",
        };

        /// <summary>
        /// Start info for Uwp apps including system apps.
        /// </summary>
        // ReSharper disable once InconsistentNaming
        private static readonly ProcessStartInfo ALL_UWP_START_INFO = new ProcessStartInfo
        {
            UseShellExecute = false,
            CreateNoWindow = true,
            RedirectStandardOutput = true,
            WindowStyle = ProcessWindowStyle.Hidden,
            FileName = "PowerShell",
            Arguments = "chcp 65001 | Get-AppxPackage -AllUsers | Foreach {Write-Output $_.Name;Write-Output \"Publisher: \"$_.Publisher; Write-Output \"InstalledLocation: \" $_.InstallLocation; Write-Output \"Capabilities: \" $_.Capabilities; Write-Output \"PackageFullName: \" $_.PackageFullName; Write-Output \"PackageFamilyName: \" $_.PackageFamilyName; Write-Output \"\"}",
        };

        /// <summary>
        /// Enumerate all the UWP applications installed.
        /// </summary>
        /// <param name="showSystemApps"> Indicates whether to show system apps. </param>
        /// <returns> Enumerable of shell applications. </returns>
        [SuppressMessage("ReSharper", "AsyncIteratorMethodNamingAsync")]
        [SuppressMessage(
            "ReSharper",
            "AsyncIteratorMethodNamingAsync.Null." + "Async iterator method's name should have \"Async\" suffix")]
        public static async IAsyncEnumerable<ShellApplication> EnumerateUwpApplicationsAsync(bool showSystemApps = false)
        {
            using Process p = Process.Start(showSystemApps ? ALL_UWP_START_INFO : USER_UWP_START_INFO);

            // Collects one package block; PowerShell writes an empty line after each package,
            // which ends the block.
            List<string> lines = new List<string>();
            while (!p.StandardOutput.EndOfStream)
            {
                // ReadLineAsync returns null at end of stream; null and empty both count as a
                // block end.
                string line = await p.StandardOutput.ReadLineAsync().ConfigureAwait(false);
                if (line.IsNullOrEmpty())
                {
                    // Packages without an executable path are skipped, so only launchable apps are
                    // yielded.
                    if (TryCreateApplicationFromRawOutput(lines, out ShellApplication shellApplication) &&
                        !string.IsNullOrEmpty(shellApplication.FilePath))
                    {
                        yield return shellApplication;
                    }

                    // Cleared on every block end, even on failure, so one bad package never leaks
                    // lines into the next.
                    lines.Clear();
                }
                else
                {
                    lines.Add(line);
                }
            }
        }

        /// <summary>
        /// Try creating an application from raw output.
        /// </summary>
        /// <param name="lines"> Lines. </param>
        /// <param name="application"> Application reference. </param>
        /// <returns> True if the application was successfully created; else, false. </returns>
        private static bool TryCreateApplicationFromRawOutput(
            [NotNull] IList<string> lines,
            [MaybeNullWhen(false)] out ShellApplication application)
        {
            application = default;
            // The script writes at least six lines per package; shorter blocks are rejected.
            if (lines.Count < 6)
            {
                return false;
            }

            // Each line is "Label: value", and the text after the first colon is taken; the first
            // line has no label, so its whole text is used.
            string name = GetValue(lines[0]);
            string publisher = GetValue(lines[1]);
            string location = GetValue(lines[2]);
            string fullName = GetValue(lines[lines.Count - 2]);
            string familyName = GetValue(lines[lines.Count - 1]);

            if (!TryGetUwpManifest(location, out UwpManifest? manifest))
            {
                return false;
            }

            // Apps that cannot use the internet are dropped before any package lookup is made.
            if (!manifest.HasInternetCapability)
            {
                return false;
            }

            // The package full name and family name are passed; the family name is what the
            // container SID is derived from.
            if (!TryGetUwpPackage(fullName, familyName, location, manifest, out UwpPackage? package))
            {
                return false;
            }

            // Without a display name or a logo file the app cannot be shown, so it is skipped.
            if (package.Name.IsNullOrEmpty() || package.Logo.IsNullOrEmpty())
            {
                return false;
            }

            string? filePath = null;

            // filePath stays null when the manifest gives no executable, and the enumerator then
            // drops the app.
            if (!manifest.ExecutableRelativePath.IsNullOrWhiteSpace())
            {
                filePath = Path.Combine(location, manifest.ExecutableRelativePath);
            }

            application = new ShellApplication(package.Name, filePath, package.Sid, package.Logo);
            return true;
        }

        /// <summary>
        /// Try getting a Uwp manifest.
        /// </summary>
        /// <param name="packagePath"> Package path. </param>
        /// <param name="manifest"> Manifest reference. </param>
        /// <returns> True if the manifest was successfully retrieved; else, false. </returns>
        private static bool TryGetUwpManifest([NotNull] string packagePath, [MaybeNullWhen(false)] out UwpManifest manifest)
        {
            // Any exception while reading the manifest is swallowed and reported as false.
            manifest = null;
            try
            {
                manifest = new UwpManifest(packagePath);
            }
            catch (InvalidOperationException e)
            {
            }
            catch (Exception e)
            {
            }

            return manifest != null;
        }

        /// <summary>
        /// Try getting a Uwp package.
        /// </summary>
        /// <param name="fullName"> Package full name. </param>
        /// <param name="familyName"> Package family name. </param>
        /// <param name="packagePath"> Package path. </param>
        /// <param name="manifest"> Manifest. </param>
        /// <param name="package"> Package reference. </param>
        /// <returns> True if the package was successfully retrieved; else, false. </returns>
        private static bool TryGetUwpPackage(
            [NotNull] string fullName,
            [NotNull] string familyName,
            [NotNull] string packagePath,
            [NotNull] UwpManifest manifest,
            [MaybeNullWhen(false)] out UwpPackage package)
        {
            package = null;
            // Failures while resolving the SID, name or logo are swallowed and reported as false.
            try
            {
                package = new UwpPackage(fullName, familyName, packagePath, manifest);
            }
            catch (InvalidOperationException e)
            {
            }
            catch (Exception e)
            {
            }

            return package != null;
        }

        /// <summary>
        /// Get a full value from raw.
        /// </summary>
        /// <param name="raw"> Raw value. </param>
        /// <returns> Full value. </returns>
        // ReSharper disable once InconsistentNaming
        private static string GetValue(string raw) => raw.Substring(raw.IndexOf(':') + 1).Trim();
    }
}
