using System;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using Foundation.Annotations;

namespace Foundation.Common.Interop
{
    using static UnsafeNativeMethods;

    [PublicAPI]
    public static class FileIcon
    {
        /// <summary>
        /// Returns the large system icon, or null when the shell returns no image list. Per the
        /// note below, a path that no longer exists can still yield an icon.
        /// </summary>
        public static IconHandle GetIconHandle(string path)
        {
            Check.NotNull(path, nameof(path));

            // Ref: http://blogs.msdn.com/b/oldnewthing/archive/2013/11/05/10464238.aspx
            // "In the shell’s notion of validation, a file or folder is considered valid if there is some way to have a concrete idea of what that item is.
            // This doesn’t mean that the file still exists, though; as long as there is some idea of what its path is, it’s still considered valid."
            // "This is why SHGetFileInfo still returns S_OK even though the file no longer exists: As far as the shell is concerned, that file is a candidate for deletion.
            // Right now, it’s kind of deleted, but it hasn’t been expunged from the file system quite yet."

            IconHandle result = null;
            var info = new SHFILEINFO();
            var fileInfoSize = (uint)Marshal.SizeOf(typeof(SHFILEINFO));

            var systemImageList = SHGetFileInfo(path, 0, out info, fileInfoSize, (uint)(ShellFileInformationFlags.SysIconIndex | ShellFileInformationFlags.LargeIcon));
            var imageListIndex = info.iIcon.ToInt32();

            if (systemImageList != IntPtr.Zero)
            {
                try
                {
                    // The caller owns the returned handle and must dispose it.
                    result = ImageList_GetIcon(systemImageList, imageListIndex, (uint)ImageListDrawStyle.Transparent);
                }
                finally
                {
                    // Only the icon handle is retained.
                    ImageList_Destroy(systemImageList);
                }
            }

            return result;
        }

        [CanBeNull]
        public static byte[] ExtractIcon(string filePath)
        {
            Check.NotNull(filePath, nameof(filePath));

            try
            {
                using (var iconHandle = GetIconHandle(filePath))
                {
                    if (iconHandle == null)
                    {
                        return null;
                    }

                    using (var icon = iconHandle.GetIcon())
                    {
                        using (var memoryStream = new MemoryStream())
                        {
                            using (var bitmap = icon.ToBitmap())
                            {
                                bitmap.Save(memoryStream, ImageFormat.Png);
                                // ToArray copies the stream contents out before the stream and
                                // bitmap are disposed.
                                return memoryStream.ToArray();
                            }
                        }
                    }
                }
            }
            catch (ExternalException)
            {
                // -ignore
            }

            return null;
        }
    }
}
