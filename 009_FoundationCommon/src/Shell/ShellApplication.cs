/*
 * Collects desktop applications from the shortcuts under a directory and represents each one as a
 * ShellApplication value. GetApplications walks every file below the directory, resolves .lnk
 * shortcuts to their targets and keeps the targets that pass the executable filter, recording the
 * shortcut as the icon source. IsValidPath applies the same filter to a single path. Enumeration
 * errors are swallowed by SkipExceptions and per-file errors are logged, so one bad file or folder
 * does not end the scan.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Foundation.Common.Extensions;
using NLog;
using ShellLink;

namespace Foundation.Common.Shell
{
    /// <summary>
    /// Immutable description of an application identified by a file path, by the value in Sid, or
    /// by both. At least one of the two is required, while Name and IconSource must be non-null.
    /// Equality looks only at the two identifiers, compared ignoring case, and never at Name or
    /// IconSource.
    /// </summary>
    public class ShellApplication : IEquatable<ShellApplication>
    {
        private readonly string name;
        private readonly string filePath;
        private readonly string iconSource;
        private readonly string sid;

        public ShellApplication(string name, string filePath, string sid, string iconSource)
        {
            this.name = Annotations.Check.NotNull(name, nameof(name));
            this.iconSource = Annotations.Check.NotNull(iconSource, nameof(iconSource));

            if (filePath == null && sid == null)
            {
                throw new ArgumentNullException("filePath & sid can't be both null");
            }

            this.filePath = filePath;
            this.sid = sid;
        }

        public string Name
        {
            get { return name; }
        }

        public string FilePath
        {
            get { return filePath; }
        }

        public string IconSource
        {
            get { return iconSource; }
        }

        public string Sid
        {
            get { return sid; }
        }

        /// <summary>
        /// Which identifiers are compared depends on this instance: with no FilePath only Sid is
        /// compared, with no Sid only FilePath, and otherwise both must match. For example, an
        /// instance with a null Sid and FilePath C:\A\App.exe equals any instance whose FilePath is
        /// c:\a\app.exe, whatever that instance's Sid is.
        /// </summary>
        public bool Equals(ShellApplication other)
        {
            if (other == null)
            {
                return false;
            }

            // The class declares no == operator, so this is a reference check that settles the
            // comparison of an instance with itself.
            if (this == other)
            {
                return true;
            }

            if (FilePath == null)
            {
                return string.Equals(Sid, other.Sid, StringComparison.OrdinalIgnoreCase);
            }

            if (Sid == null)
            {
                return string.Equals(FilePath, other.FilePath, StringComparison.OrdinalIgnoreCase);
            }

            return string.Equals(FilePath, other.FilePath, StringComparison.OrdinalIgnoreCase) && string.Equals(Sid, other.Sid, StringComparison.OrdinalIgnoreCase);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ShellApplication);
        }

        public override int GetHashCode()
        {
            // Hashing ignores case, as Equals does, so values that differ only by case land in
            // the same hash bucket.
            return (FilePath == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(FilePath)) * 397
                ^ (Sid == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(Sid));
        }
    }

    public static class ShellApplicationHelper
    {
        private static readonly ILogger GetCurrentClassLogger;

        static ShellApplicationHelper()
        {
            GetCurrentClassLogger = LogManager.GetCurrentClassLogger();
        }

        /// <summary>
        /// Builds the whole list before returning, so callers get a finished list rather than a
        /// lazy sequence. Each entry takes the shortcut's file name without extension as Name, the
        /// resolved target as FilePath, no Sid, and the shortcut path as IconSource.
        /// </summary>
        public static IEnumerable<ShellApplication> GetApplications(string directory, string productName)
        {
            Annotations.Check.NotNull(directory, nameof(directory));

            var shellApplications = new List<ShellApplication>();
            try
            {
                // SkipExceptions drops any error raised while moving to the next file and keeps
                // asking for the one after it.
                foreach (var file in Directory.EnumerateFiles(directory, "*.*", SearchOption.AllDirectories).SkipExceptions())
                {
                    try
                    {
                        var targetFile = ResolveShortcutPath(file);
                        // Files that are not .lnk shortcuts resolve to an empty string and are
                        // skipped here.
                        if (targetFile.IsNullOrEmpty())
                        {
                            continue;
                        }

                        var application = Path.GetFileNameWithoutExtension(file);
                        // productName is matched against the target's file name including its
                        // extension, for example app.exe, not against the shortcut name.
                        var exeName = Path.GetFileName(targetFile).ToLower();
                        // Keeps only .exe targets, and drops shortcuts whose name mentions
                        // uninstall, the product's own executable, and targets under windowsapps
                        // or winstore folders.
                        if (Path.GetExtension(targetFile).Equals(".exe", StringComparison.OrdinalIgnoreCase)
                             && !application.Contains("uninstall", StringComparison.OrdinalIgnoreCase)
                             && !exeName.Equals(productName, StringComparison.OrdinalIgnoreCase)
                             && !targetFile.Contains(@"\windowsapps\", StringComparison.OrdinalIgnoreCase)
                             && !targetFile.Contains(@"\winstore\", StringComparison.OrdinalIgnoreCase))
                        {
                            shellApplications.Add(new ShellApplication(application, targetFile, null, file));
                        }
                    }
                    catch (Exception ex)
                    {
                        GetCurrentClassLogger.Error(ex.Message);
                    }
                }
            }
            catch (UnauthorizedAccessException)
            {
                // ignore this
            }
            return shellApplications;
        }

        /// <summary>
        /// Returns the target of a .lnk file, or an empty string for any other extension. The path
        /// from the ShellLink reader's LinkTargetIDList is tried first. When that path is absent,
        /// or reading throws and the message is logged, ShortcutHelper.GetShortcutTarget is asked
        /// instead.
        /// </summary>
        private static string ResolveShortcutPath(string shortcutPath)
        {
            Annotations.Check.NotNull(shortcutPath, nameof(shortcutPath));

            if (!string.Equals(Path.GetExtension(shortcutPath), @".lnk", StringComparison.OrdinalIgnoreCase))
            {
                return string.Empty;
            }

            try
            {
                var shortcut = Shortcut.ReadFromFile(shortcutPath);
                if (shortcut != null && shortcut.LinkTargetIDList != null && shortcut.LinkTargetIDList.Path != null)
                {
                    return shortcut.LinkTargetIDList.Path;
                }
            }
            catch (IOException ioex)
            {
                GetCurrentClassLogger.Error(ioex.Message);
            }
            catch (Exception ex)
            {
                GetCurrentClassLogger.Error(ex.Message);
            }

            return ShortcutHelper.GetShortcutTarget(shortcutPath);
        }

        /// <summary>
        /// Applies the same filter as GetApplications to a path that is already an executable
        /// target, and returns false for null or empty input. For example, C:\Tools\Editor.exe
        /// passes, while C:\Tools\Uninstall Editor.exe fails the uninstall test.
        /// </summary>
        public static bool IsValidPath(string filePath, string productName)
        {
            if (!filePath.IsNullOrEmpty())
            {
                var application = Path.GetFileNameWithoutExtension(filePath);
                var exeName = Path.GetFileName(filePath);
                if (Path.GetExtension(filePath).Equals(".exe", StringComparison.OrdinalIgnoreCase)
                     && !application.Contains("uninstall", StringComparison.OrdinalIgnoreCase)
                     && !exeName.Equals(productName, StringComparison.OrdinalIgnoreCase)
                     && !filePath.Contains(@"\windowsapps\", StringComparison.OrdinalIgnoreCase)
                     && !filePath.Contains(@"\winstore\", StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Wraps an enumerator so that an exception from MoveNext is discarded and the next
        /// MoveNext is tried, while items are still yielded lazily one at a time. The loop ends
        /// only when MoveNext returns false.
        /// </summary>
        private static IEnumerable<T> SkipExceptions<T>(this IEnumerable<T> source)
        {
            var enumerator = source.GetEnumerator();
            while (true)
            {
                bool result;
                try
                {
                    result = enumerator.MoveNext();
                }
                catch
                {
                    continue;
                }

                if (!result)
                {
                    break;
                }

                yield return enumerator.Current;
            }
        }
    }
}
