using System.IO;
using System.Runtime.CompilerServices;
using System.Security.AccessControl;
using System.Security.Principal;
using Foundation.Annotations;

namespace Foundation.FileSystemSecurity
{
    /// <summary>
    /// Both overloads return their argument so a call can sit inside a chain, and both do nothing
    /// but the null check when the target is absent.
    /// </summary>
    internal static class FileSystemSecurityExtensions
    {
        /// <summary>
        /// <para>Whether current user is granted with file system FullControl rights is depends entirely on the ancestor directories.</para>
        /// <para>This logic ensures the directory overrides to allow current user with full access even all ancestor directories posed a blockage.</para>
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DirectoryInfo EnsureCurrentUserFullAccessRights(this DirectoryInfo directoryInfo)
        {
            Check.NotNull(directoryInfo, nameof(directoryInfo));

            // A missing directory is left alone; reading or writing its ACL would throw.
            if (directoryInfo.Exists)
            {
                // ensures FullAccess grant to this directory through ACL Deny overriden
                var uid = WindowsIdentity.GetCurrent().User;
                // User is null for some identities, such as anonymous ones; then only the
                // read-only flag is cleared.
                if (uid != null)
                {
                    var directorySecurity = directoryInfo.GetAccessControl();
                    // RemoveAccessRule drops only the FullControl Deny bits for this user; Allow
                    // entries and other users' rules stay as they are.
                    directorySecurity.RemoveAccessRule(new FileSystemAccessRule(uid, FileSystemRights.FullControl, AccessControlType.Deny));
                    // The removal takes effect only when the edited security object is written
                    // back here.
                    directoryInfo.SetAccessControl(directorySecurity);
                }

                // clear the read-only attribute
                directoryInfo.Attributes &= ~FileAttributes.ReadOnly;
            }

            return directoryInfo;
        }

        /// <summary>
        /// <para>Whether current user is granted with file system FullControl rights is depends entirely on the ancestor directories.</para>
        /// <para>This logic ensures the file overrides to allow current user with full access even all ancestor directories posed a blockage.</para>
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static FileInfo EnsureCurrentUserFullAccessRights(this FileInfo fileInfo)
        {
            Check.NotNull(fileInfo, nameof(fileInfo));

            // A missing file is skipped rather than created.
            if (fileInfo.Exists)
            {
                // ensures FullAccess grant to this file through ACL Deny overriden
                var uid = WindowsIdentity.GetCurrent().User;
                if (uid != null)
                {
                    var rule = new FileSystemAccessRule(uid, FileSystemRights.FullControl, AccessControlType.Deny);
                    var fileSecurity = fileInfo.GetAccessControl();
                    // If no matching Deny rule exists the ACL is unchanged, so repeating the call
                    // is harmless.
                    fileSecurity.RemoveAccessRule(rule);
                    fileInfo.SetAccessControl(fileSecurity);
                }

                // clear the read-only attribute
                fileInfo.Attributes &= ~FileAttributes.ReadOnly;
            }

            return fileInfo;
        }
    }
}
