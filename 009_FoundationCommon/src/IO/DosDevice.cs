using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Foundation.Annotations;
using Foundation.Common.Extensions;
using Foundation.Common.Interop;
using NLog;

namespace Foundation.Common.IO;

/// <summary>
/// Used to retrieve the current mapping for a particular MS-DOS device name.
/// </summary>
public static class DosDevice
{
    private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// Retrieves the current mapping for a particular MS-DOS device name.
    /// An ms-dos device name is for example "C:" or "D:"
    /// </summary>
    /// <param name="device">MS-DOS device to query.</param>
    /// <returns>Path (symobolic link) for given MS-DOS device.</returns>
    public static string Query(string device)
    {
        Check.NotEmpty(device, nameof(device));

        // Buffer capacity in characters, passed to QueryDosDevice as the maximum it may write.
        const int maxPath = 260;
        var sb = new StringBuilder(maxPath);

        try
        {
            // A zero return means failure; the Win32 error is read right after the call, before
            // anything else can overwrite it.
            if (UnsafeNativeMethods.QueryDosDevice(device, sb, maxPath) > 0)
            {
                return sb.ToString();
            }

            int errorCode = Marshal.GetLastWin32Error();

            Logger.Error(
                CultureInfo.InvariantCulture, "{0}: Failed to query '{1}', error-code: {2}.", nameof(Query), device, errorCode);
        }
        catch (Exception exception)
        {
            Logger.Error(
                exception, CultureInfo.InvariantCulture, "{0}: Failed to query '{1}'", new object[] { nameof(Query), device });
        }

        // Every failure, whether an error code or an exception, is logged and reported as an empty
        // string; this method never throws.
        return string.Empty;
    }

    /// <summary>
    /// Replaces an path with a device-name to its corresponding dos-device name.
    /// For instance `D:\folder1\folder2\...\folderN\file.txt` to its corresponding `\device\harddiskvolume1\folder1\folder2\...\folderN\file.txt'
    /// </summary>
    /// <param name="path">The path to convert.</param>
    /// <returns>A dos-device path.</returns>
    public static string ReplaceDeviceLetterWithTargetPath(string path)
    {
        Check.NotNull(path, nameof(path));

        // Going through GetFullPath normalizes the path; for example "D:\a\b.txt" gives root "D:\" and
        // relative part "a\b.txt".
        string localPath = Path.GetFullPath(path);
        string pathRoot = Path.GetPathRoot(localPath);
        string relativePath = localPath.Substring(pathRoot.Length);
        // QueryDosDevice expects the bare device name, such as "D:", without a trailing separator.
        string deviceName = pathRoot.TrimEnd(new[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar });
        string target = Query(deviceName);

        if (target.IsNullOrEmpty())
        {
            Logger.Error("{0}: Failed to resolve device-path for '{1}'", nameof(ReplaceDeviceLetterWithTargetPath), deviceName);
            // When the device cannot be resolved, the input path is returned unchanged, so callers
            // cannot tell from the result whether conversion happened.
            return path;
        }

        return Path.Combine(target, relativePath);
    }
}
