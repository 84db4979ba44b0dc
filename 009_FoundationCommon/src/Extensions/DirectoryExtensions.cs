/*
 * Deletes directories on a best-effort basis for both System.IO and System.IO.Abstractions,
 * reporting success as a bool instead of throwing.
 */
using System.IO;
using System.IO.Abstractions;
using Foundation.Annotations;

namespace Foundation.Common.Extensions
{
    public static class DirectoryExtensions
    {
        public static bool TryDelete(this DirectoryInfo directory, bool recursive)
        {
            Check.NotNull(directory, nameof(directory));

            // A directory that does not exist returns false, so false does not tell an absent
            // directory apart from one that could not be deleted.
            if (!directory.Exists) return false;
            try
            {
                directory.Delete(recursive);

                return true;
            }
            catch
            {
                // Any exception from Delete, such as a non-empty directory when recursive is
                // false, is swallowed and reported as false.
                return false;
            }
        }

        public static bool TryDelete(this IDirectoryInfo directory, bool recursive)
        {
            Check.NotNull(directory, nameof(directory));

            if (!directory.Exists) return false;
            try
            {
                directory.Delete(recursive);

                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
