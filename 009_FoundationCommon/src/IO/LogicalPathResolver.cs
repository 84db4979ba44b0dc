/*
 * Turns a device-style path into one starting with a drive name, caching each drive prefix it
 * learns. A lookup scans the cache first. On a miss it stores the first drive whose device prefix
 * matches and scans again, and that second scan is sure to hit.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.IO.Abstractions;
using Foundation.Annotations;

namespace Foundation.Common.IO
{
    public class LogicalPathResolver : ILogicalPathResolver
    {
        private readonly System.IO.Abstractions.IFileSystem _fileSystem;
        private readonly ConcurrentDictionary<string, string> _drives = new ConcurrentDictionary<string, string>();

        public LogicalPathResolver(System.IO.Abstractions.IFileSystem fileSystem)
        {
            Check.NotNull(fileSystem, nameof(fileSystem));

            _fileSystem = fileSystem;
        }

        public string GetLogicalPath(string devicePath)
        {
            Check.NotNull(devicePath, nameof(devicePath));

            while (true)
            {
                foreach (var pair in _drives)
                {
                    if (IsPathRelated(pair.Key, devicePath))
                    {
                        // For example, with "C:" cached under "\Device\Vol1", the path
                        // "\Device\Vol1\a.txt" becomes "C:\a.txt".
                        return pair.Value + devicePath.Remove(0, pair.Key.Length);
                    }
                }

                if (!TryGetDrive(devicePath, out var logicalPath, out var drivePath))
                {
                    throw new DirectoryNotFoundException("Unable to find drive for path " + devicePath);
                }

                // If another thread stored the same prefix first, TryAdd returns false, and the
                // next pass finds that entry either way.
                _drives.TryAdd(drivePath, logicalPath);
            }
        }

        private static string GetDosDevicePath(string logicalPath) => DosDevice.Query(logicalPath);

        /// <summary>
        /// This is a case-insensitive prefix test that must end at a path boundary. "\Device\Vol1"
        /// matches "\Device\Vol1\x" but not "\Device\Vol10\x", and a prefix already ending in a
        /// backslash needs no boundary check.
        /// </summary>
        private static bool IsPathRelated(string path, string similarPath) => similarPath.StartsWith(path, StringComparison.OrdinalIgnoreCase) && (similarPath.Length == path.Length || similarPath[path.Length] == '\\' || path.EndsWith("\\", StringComparison.Ordinal));

        private bool TryGetDrive(string similarPath, [MaybeNullWhen(false)] out string driveLetter, [MaybeNullWhen(false)] out string drivePath)
        {
            foreach (var driveInfo in _fileSystem.DriveInfo.GetDrives())
            {
                // The trailing backslash is dropped because the remainder after the matched prefix
                // already starts with one.
                driveLetter = driveInfo.Name.TrimEnd('\\');

                drivePath = GetDosDevicePath(driveLetter);

                if (IsPathRelated(drivePath, similarPath))
                {
                    return true;
                }
            }

            driveLetter = null;
            drivePath = null;
            return false;
        }
    }
}
