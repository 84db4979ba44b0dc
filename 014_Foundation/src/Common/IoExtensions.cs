/*
 * Clears restrictions on an existing directory or file for the current Windows user. It removes a
 * FullControl deny rule for that user from the access control list, writes the list back, then
 * clears the read-only attribute. Both overloads return the same object they were given, so calls
 * can be chained, and a path that does not exist is returned unchanged.
 */
#nullable disable
namespace Foundation.Common
{
    using System.Runtime.CompilerServices;
    using System.Security.AccessControl;
    using System.Security.Principal;
    using System.IO;

    internal static class IoExtensions
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DirectoryInfo ClearRestrictions(
          this DirectoryInfo directory)
        {
            Foundation.Annotations.Check.NotNull<DirectoryInfo>(directory, Foundation.Text.StringTable.Get(0));
            // A missing path skips both changes and nothing is created.
            if (directory.Exists)
            {
                SecurityIdentifier identifier = WindowsIdentity.GetCurrent().User;
                if (identifier != null)
                {
                    DirectorySecurity accessControl = directory.GetAccessControl();
                    // Only deny entries for this user's identifier are affected; allow entries and
                    // other identities keep their rules.
                    accessControl.RemoveAccessRule(new FileSystemAccessRule(identifier, FileSystemRights.FullControl, AccessControlType.Deny));
                    directory.SetAccessControl(accessControl);
                }
                // This runs even when the user identifier is null, and the mask clears only the
                // read-only bit, keeping every other attribute.
                directory.Attributes &= ~FileAttributes.ReadOnly;
            }
            return directory;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static FileInfo ClearRestrictions(
          this FileInfo file)
        {
            Foundation.Annotations.Check.NotNull<FileInfo>(file, Foundation.Text.StringTable.Get(30));
            if (file.Exists)
            {
                SecurityIdentifier identifier = WindowsIdentity.GetCurrent().User;
                if (identifier != null)
                {
                    FileSecurity accessControl = file.GetAccessControl();
                    accessControl.RemoveAccessRule(new FileSystemAccessRule(identifier, FileSystemRights.FullControl, AccessControlType.Deny));
                    file.SetAccessControl(accessControl);
                }
                // As with directories, this runs whether or not the access list was changed above.
                file.Attributes &= ~FileAttributes.ReadOnly;
            }
            return file;
        }
    }
}
