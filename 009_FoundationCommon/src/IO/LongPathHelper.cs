using Foundation.Annotations;
using System.Collections.Generic;
using System.IO;

namespace Foundation.Common.IO;

/// <summary>
/// Provides helper methods for path that are longer than 260 chars
/// </summary>
/// <remarks>Use this instead of <see cref="File" /> or <see cref="FileInfo" /> or <see cref="Directory" /> and <see cref="DirectoryInfo" /> to get the same things as they are calling the underlying method.</remarks>
public static class LongPathHelper
{
    /// <summary>
    /// Length 4, so trimming removes exactly the four characters of the prefix.
    /// </summary>
    private static readonly int WIN32_LONG_PATH_PREFIX_LENGTH = @"\\?\".Length;
    private static readonly char[] ValidSeparators = new[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };

    /// <summary>
    /// <see cref="File.GetAttributes(string)"/>
    /// </summary>
    public static FileAttributes GetFileAttributes(string path)
    {
        Check.NotEmpty(path, nameof(path));

        return File.GetAttributes(GetWin32LongPath(path));
    }

    /// <summary>
    /// <see cref="Directory.EnumerateFileSystemEntries(string)" />
    /// </summary>
    public static IEnumerable<string> EnumerateFileSystemEntries(string path)
    {
        Check.NotEmpty(path, nameof(path));

        return Directory.EnumerateFileSystemEntries(GetWin32LongPath(path));
    }

    /// <summary>
    /// <see cref="Directory.Exists(string)" /> or <see cref="File.Exists(string)" />
    /// </summary>
    public static bool PathFileExists(string path)
    {
        Check.NotEmpty(path, nameof(path));

        var pathToCheck = GetWin32LongPath(path);

        // File.Exists is false for directories, so both checks are needed to report any entry at
        // the path.
        return File.Exists(pathToCheck)
            || Directory.Exists(pathToCheck);
    }

    /// <summary>
    /// <see cref="File.Exists(string)" />
    /// </summary>
    public static bool FileExists(string path)
    {
        Check.NotEmpty(path, nameof(path));

        return File.Exists(GetWin32LongPath(path));
    }

    /// <summary>
    /// <see cref="Directory.Exists(string)" />
    /// </summary>
    public static bool DirectoryExists(string path)
    {
        Check.NotEmpty(path, nameof(path));

        return Directory.Exists(GetWin32LongPath(path));
    }

    /// <summary>
    /// Removes the special win32 prefix <c>\\?\</c> when prepending is required.
    /// Use it at print, logging and GUI only when it is necessary (once removed, not always will be prepend goes fine)
    /// </summary>
    public static string TrimWin32LongPath(string path)
    {
        Check.NotNull(path, nameof(path));

        // A path starting with \\?\UNC\ comes back as \\server\....
        if (path.StartsWith(@"\\?\UNC\", System.StringComparison.OrdinalIgnoreCase))
        {
            return path.Remove(2, 6);
        }

        if (!path.StartsWith(@"\\?\", System.StringComparison.OrdinalIgnoreCase))
        {
            return path;
        }

        return path.Substring(WIN32_LONG_PATH_PREFIX_LENGTH);
    }


    /// <summary>
    /// Prepend <c>\\?\</c> to a path if doesn't exists already, if exceeds Max Path length.
    /// Is required to use it with any API before call it with a path greather than 255 chars
    /// </summary>
    /// <param name="path">Any valid file narmal path</param>
    internal static string GetWin32LongPath(string path)
    {
        // Already-prefixed paths are returned untouched, which keeps repeated calls from doubling
        // the prefix.
        if (path.StartsWith(@"\\?\", System.StringComparison.OrdinalIgnoreCase))
        {
            return path;
        }

        if (path.StartsWith(@"\\"))
        {
            // A network path keeps its server and share: \\srv\share\a becomes
            // \\?\UNC\srv\share\a.
            path = @"\\?\UNC\" + path.Substring(2);
        }
        else if (!path.Contains("?"))
        {
            // The \\?\ prefix disables normalisation by Windows, so relative paths must be made
            // absolute here; an absolute path such as C:\x is kept as is.
            path = path.Length > 2 && path[1] == ':' && ValidSeparators.Contains(path[2]) ? path : CombinePaths(System.Environment.CurrentDirectory, path);

            // https://stackoverflow.com/a/2754726
            while (path.Contains(@"\.\"))
            {
                path = path.Replace(@"\.\", @"\");
            }

            // Each \..\ removes the parent segment before it, so C:\a\b\..\c becomes C:\a\c.
            while (path.Contains(@"\..\"))
            {
                var i = path.IndexOf(@"\..\", System.StringComparison.Ordinal);
                var start = i > 0 ? path.LastIndexOf('\\', i - 1) : -1;
                path = start < 0 ? path.Remove(i, 3) : path.Remove(start, i + 3 - start);
            }
        }
        
        path = @"\\?\" + path;

        // Trailing dots are dropped because the prefixed form would otherwise keep them as part of
        // the name.
        return path.TrimEnd('.');
    }

    static string CombinePaths(string a, string b)
    {
        // Separators are trimmed on both sides so exactly one backslash joins the parts, e.g.
        // "C:\dir\" and "\f.txt" give "C:\dir\f.txt".
        return a.TrimEnd(ValidSeparators) + @"\" + b.TrimStart(ValidSeparators).TrimEnd('.');
    }
}
