/*
 * Creates NTFS junctions and symbolic links, and resolves a link to its final target path. Checks
 * and native calls that fail make it return false and write to the class logger instead of
 * throwing. Junction creation and directory resolution both go through TryOpenDirectory, which
 * enables a token privilege before opening the directory with backup semantics, while file
 * resolution uses TryOpenFile. Resolution calls GetFinalPathNameByHandle twice, once for the size
 * and once for the text, then strips the extended-length prefix.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32.SafeHandles;
using NLog;
using Foundation.Annotations;
using Foundation.Common.Extensions;
using Foundation.Common.Interop;

namespace Foundation.Common.IO
{
    using static UnsafeNativeMethods;

    public static class Symlink
    {
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Turns junction into a mount-point reparse point that targets source. Source must be an
        /// existing directory, and junction may be absent (it is then created) or an empty
        /// directory, but never a file. Returns false after logging on any rejected input or native
        /// failure.
        /// </summary>
        public static bool TryCreateJunction(string source, string junction)
        {
            Check.NotEmpty(source, nameof(source));
            Check.NotEmpty(junction, nameof(junction));

            if (LongPathHelper.FileExists(source))
            {
                _logger.Warn(CultureInfo.InvariantCulture, Messages.Error_CreateJunction_file, Messages.Error_CreateJunction, source);
                return false;
            }

            if (!LongPathHelper.DirectoryExists(source))
            {
                _logger.Warn(CultureInfo.InvariantCulture, Messages.Error_CreateJunction_not_exists, Messages.Error_CreateJunction, source);
                return false;
            }

            if (LongPathHelper.FileExists(junction))
            {
                _logger.Warn(CultureInfo.InvariantCulture, Messages.Error_CreateJunction_junction_file, Messages.Error_CreateJunction, junction);
                return false;
            }

            var junctionExists = LongPathHelper.DirectoryExists(junction);

            // An existing directory is reused only when empty, and a single entry is enough to
            // reject it.
            if (junctionExists && LongPathHelper.EnumerateFileSystemEntries(junction).Any())
            {
                _logger.Warn(CultureInfo.InvariantCulture, Messages.Error_CreateJunction_nonempty, Messages.Error_CreateJunction, junction);
                return false;
            }

            if (!junctionExists)
            {
                // Created so the reparse point has a directory to attach to. If a later step
                // fails, this new empty directory stays in place.
                Directory.CreateDirectory(junction);
            }

            // This type of reparse points must have PathType = IO_REPARSE_TAG_MOUNT_POINT(0xA0000003), DataLength = 12,
            // DataType = DOS, and SubDataType = MOUNT_POINT. The target path is copied to ReparseTarget field. The file or directory must be empty.
            // Ref: http://msdn.microsoft.com/en-us/library/cc232007.aspx
            // and: http://www.flexhex.com/docs/articles/hard-links.phtml#step-10

            if (!TryOpenDirectory(junction, UnsafeNativeMethods.FileAccess.GenericRead | UnsafeNativeMethods.FileAccess.GenericWrite, FileFlagsAndAttributes.OpenReparsePoint, out var handle))
            {
                _logger.Warn(CultureInfo.InvariantCulture, Messages.Win32Error_CreateJunction, Messages.Error_CreateJunction, junction);
                return false;
            }

            using (handle)
            {
                // Builds the target in NT form: the \??\ prefix plus source, with a trailing
                // backslash added when missing. For source C:\data this gives \??\C:\data\, which
                // is 12 characters.
                string prefixedPath = @"\??\" + source + (source.EndsWith(@"\", StringComparison.Ordinal) ? string.Empty : @"\");
                // UTF-16 length without a terminator, so 12 characters give 24 bytes. The maximum
                // length adds 2 bytes for a terminating nul, giving 26.
                var prefixedPathByteCount = (ushort)(prefixedPath.Length * 2); // 2 bytes per char
                var prefixedPathMaxByteCount = (ushort)(prefixedPathByteCount + 2);
                // Data length is the target bytes plus the 12 fixed bytes described above, so the
                // example gives 24 + 12 = 36.
                var reparseDataLength = prefixedPathByteCount + 12u;

                var buffer = new ReparseMountpointDataBuffer
                {
                    ReparseTag = IOReparseTag.MountPoint,
                    ReparseTargetLength = prefixedPathByteCount,
                    ReparseTargetMaximumLength = prefixedPathMaxByteCount,
                    ReparseDataLength = reparseDataLength,
                    ReparseTarget = prefixedPath
                };

                // The size passed adds 8 for the tag and length header that ReparseDataLength does
                // not count, so the example sends 44 bytes. On failure the junction path is left
                // as an ordinary empty directory.
                if (!DeviceIoControl(handle, IoControlCode.FSCtlSetReparsePoint, buffer, (int)buffer.ReparseDataLength + 8))
                {
                    var error = Marshal.GetLastWin32Error();
                    _logger.Error(CultureInfo.InvariantCulture, Messages.Win32Error_CreateJunction_DeviceIO, Messages.Error_CreateJunction, junction, error);
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Creates symlink pointing at source through CreateSymbolicLink, choosing the directory or
        /// file flag from source's attributes. An absent source or an occupied link path returns
        /// false with a warning, but a failing native call returns false without a log entry.
        /// </summary>
        public static bool TryCreateSymlink(string source, string symlink)
        {
            Check.NotEmpty(source, nameof(source));
            Check.NotEmpty(symlink, nameof(symlink));

            if (!LongPathHelper.PathFileExists(source))
            {
                _logger.Warn(CultureInfo.InvariantCulture, Messages.Error_NotExists, Messages.Error_CreateSymlink, source);
                return false;
            }

            if (LongPathHelper.PathFileExists(symlink))
            {
                _logger.Warn(CultureInfo.InvariantCulture, Messages.Error_AlreadyExists, Messages.Error_CreateSymlink, symlink);
                return false;
            }

            var isDirectory = LongPathHelper.GetFileAttributes(source).HasFlags(FileAttributes.Directory);

            var flags = isDirectory
                ? SymbolicLinkFlags.Directory
                : SymbolicLinkFlags.File;

            return UnsafeNativeMethods.CreateSymbolicLink(symlink, source, flags);
        }

        /// <summary>
        /// Resolves path to the final path the system reports after following links and junctions.
        /// originalPath is first set to the input, so every false return hands back path unchanged.
        /// On success it holds the normalized target without the \\?\ prefix.
        /// </summary>
        public static bool TryResolve(string path, out string originalPath)
        {
            Check.NotEmpty(path, nameof(path));

            originalPath = path;

            if (!LongPathHelper.PathFileExists(path))
            {
                _logger.Warn(CultureInfo.InvariantCulture, Messages.Error_NotExists, Messages.Error_ResolveSymlink, path);
                return false;
            }

            var attributes = LongPathHelper.GetFileAttributes(path);

            var fullPath = LongPathHelper.GetWin32LongPath(path);

            // From http://msdn.microsoft.com/en-us/library/windows/desktop/aa364962%28v=vs.85%29.aspx:
            // To use this method (GetFinalPathNameByHandle in Kernel32.dll), obtain a handle to a file or directory using the CreateFile function.
            // The CreateFile function retrieves a handle to the actual file if lpFileName specifies a symbolic link.
            // You can specify that CreateFile should retrieve a handle to the link itself by using the FILE_FLAG_OPEN_REPARSE_POINT flag.
            SafeFileHandle handle;
            if (attributes.HasFlags(FileAttributes.Directory))
            {
                // Neither open passes OpenReparsePoint, so CreateFile follows the link and the
                // handle refers to the target, which is why the final path is the resolved one.
                // Directories go through TryOpenDirectory for its backup-semantics flag.
                if (!TryOpenDirectory(fullPath, UnsafeNativeMethods.FileAccess.None, FileFlagsAndAttributes.Normal, out handle))
                {
                    _logger.Warn(CultureInfo.InvariantCulture, Messages.Win32Error_CreateJunction, Messages.Error_ResolveSymlink, path);
                    return false;
                }
            }
            else if (!TryOpenFile(fullPath, out handle))
            {
                _logger.Warn(CultureInfo.InvariantCulture, Messages.Win32Error_ResolveSymlink_file, Messages.Error_ResolveSymlink, path);
                return false;
            }

            if (handle == null)
            {
                _logger.Warn(CultureInfo.InvariantCulture, Messages.Error_ResolveSymlink_file_handle, Messages.Error_ResolveSymlink, path);
                return false;
            }

            using (handle)
            {
                // Get path size.  This includes space for the trailing nul.
                var byteSize = GetFinalPathNameByHandle(handle, null, 0, FinalPathFlags.FileNameNormalized);
                // Called with a null buffer and zero length, the function reports the size it
                // needs. A value of zero or less means failure, and the cause is read from the
                // last Win32 error.
                if (byteSize <= 0)
                {
                    var error = Marshal.GetLastWin32Error();
                    _logger.Error(CultureInfo.InvariantCulture, Messages.Win32Error_ResolveName, Messages.Error_ResolveSymlink, path, error);
                    return false;
                }

                // Get path.
                var data = new StringBuilder(byteSize + 1, byteSize + 1);
                // Both the buffer capacity and the length passed get one extra slot, so success
                // means the returned count equals the first reply or is one less.
                var result = GetFinalPathNameByHandle(handle, data, byteSize + 1, FinalPathFlags.FileNameNormalized);

                // fail on either error or truncation.
                // odd, but the msdn sample implementation checks for byteSize+1 being returned.
                if (byteSize != result && byteSize != result + 1)
                {
                    var error = Marshal.GetLastWin32Error();
                    _logger.Error(CultureInfo.InvariantCulture, Messages.Win32Error_ResolveName_final, Messages.Error_ResolveSymlink, path, error);

                    return false;
                }

                // return path.
                if (data.ToString().StartsWith(@"\\?\UNC\", StringComparison.Ordinal))
                {
                    // Turns \\?\UNC\server\share into \\server\share by removing the six
                    // characters ?\UNC\ that follow the leading two backslashes.
                    data.Remove(2, 6);
                }
                else if (data.ToString(0, 4) == @"\\?\")
                {
                    // Drops the four-character \\?\ prefix from a local result, so \\?\C:\data
                    // becomes C:\data.
                    data.Remove(0, 4);
                }

                originalPath = data.ToString();
                return true;
            }
        }

        /// <summary>
        /// Opens a directory handle after enabling one privilege on the process token. It uses the
        /// write privilege name when access includes GenericWrite, and the read one otherwise.
        /// BackupSemantics is always added because CreateFile cannot open a directory without it.
        /// handle stays null on every failure before CreateFile, and the finally block disposes the
        /// token on every path.
        /// </summary>
        private static bool TryOpenDirectory(string path, UnsafeNativeMethods.FileAccess access, FileFlagsAndAttributes flagsAndAttributes, [NotNullWhen(true)] out SafeFileHandle handle)
        {
            handle = null;

            if (!OpenProcessToken(GetCurrentProcess(), TokenAccessRights.AdjustPrivileges, out var token))
            {
                var error = Marshal.GetLastWin32Error();
                _logger.Error(CultureInfo.InvariantCulture, Messages.Win32Error_OpenProcessToken, Messages.Error_OpenDirectory, error);
                return false;
            }

            try
            {
                var privilege = access.HasFlags(UnsafeNativeMethods.FileAccess.GenericWrite)
                    ? Messages.Privilege_GenericWrite
                    : Messages.Privilege_GenericRead;

                if (!TryLookupPrivilegeValue(null, privilege, out var luid))
                {
                    var error = Marshal.GetLastWin32Error();
                    _logger.Error(CultureInfo.InvariantCulture, Messages.Win32Error_LookupPrivilege, Messages.Error_OpenDirectory, privilege, error);
                    return false;
                }

                var luidAndAttributes = new LuidAndAttributes
                {
                    Attributes = SePrivilege.Enabled,
                    Luid = luid
                };

                var tokenPrivileges = new TokenPrivileges
                {
                    PrivilegesCount = 1u,
                    Privileges = new[] { luidAndAttributes }
                };

                // Only the single looked-up privilege is placed in the request, so the count of 1
                // must match the array length built above.
                if (!TryAdjustTokenPrivileges(token, false, tokenPrivileges))
                {
                    var error = Marshal.GetLastWin32Error();
                    _logger.Error(CultureInfo.InvariantCulture, Messages.Win32Error_AdjustPrivileges, Messages.Error_OpenDirectory, privilege, error);
                    return false;
                }

                // Sharing read, write and delete lets the open succeed even while other handles to
                // the directory are held.
                handle = CreateFile(path, access, FileShareMode.Read | FileShareMode.Write | FileShareMode.Delete, IntPtr.Zero, FileCreationDisposition.OpenExisting, flagsAndAttributes | FileFlagsAndAttributes.BackupSemantics, IntPtr.Zero);
                if (handle.IsInvalid)
                {
                    var error = Marshal.GetLastWin32Error();
                    _logger.Error(CultureInfo.InvariantCulture, Messages.Win32Error_OpenDirectory, Messages.Error_OpenDirectory, path, error);
                    return false;
                }

                return true;
            }
            finally
            {
                token.Dispose();
            }
        }

        /// <summary>
        /// Opens an existing file with no data access, which is enough for querying its final path.
        /// Sharing all modes avoids conflicts with other open handles, and Normal flags let the
        /// open follow a symlink to its target.
        /// </summary>
        private static bool TryOpenFile(string path, out SafeFileHandle handle)
        {
            handle = CreateFile(path, UnsafeNativeMethods.FileAccess.None, FileShareMode.Read | FileShareMode.Write | FileShareMode.Delete, IntPtr.Zero, FileCreationDisposition.OpenExisting, FileFlagsAndAttributes.Normal, IntPtr.Zero);
            if (handle.IsInvalid)
            {
                var error = Marshal.GetLastWin32Error();
                _logger.Error(CultureInfo.InvariantCulture, Messages.Win32Error_OpenFile, Messages.Error_OpenFile, path, error);
                return false;
            }

            return true;
        }
    }
}
