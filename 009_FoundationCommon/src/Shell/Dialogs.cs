/*
 * Opens the Windows shell browse dialog through native calls and turns the chosen item into a
 * file-system path, reporting success by the return value.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text;
using Foundation.Common.Interop;

namespace Foundation.Common.Shell;

public static class Dialogs
{
    public static bool BrowseForFolder(nint parent, string title, [NotNullWhen(true)] out string path)
    {
        // The flags request an edit box, the newer dialog style, no new-folder button and visible
        // files, so a file can be picked as well as a folder.
        var info = new UnsafeNativeMethods.BrowseInfo
        {
            Title = title, Flags = UnsafeNativeMethods.BrowseInfoFlags.EditBox
                                   | UnsafeNativeMethods.BrowseInfoFlags.NewDialogStyle
                                   | UnsafeNativeMethods.BrowseInfoFlags.NoNewFolderButton
                                   | UnsafeNativeMethods.BrowseInfoFlags.BrowseIncludeFiles,
            Hwnd = (Hwnd)parent
        };
        var itemId = UnsafeNativeMethods.SHBrowseForFolder(ref info);

        // 260 characters matches the Win32 MAX_PATH buffer expected by SHGetPathFromIDList.
        var sb = new StringBuilder(260);
        // When SHGetPathFromIDList fails, for example because no item was chosen, the method
        // returns false with a null path.
        if (UnsafeNativeMethods.SHGetPathFromIDList(itemId, sb))
        {
            path = sb.ToString();
            return true;
        }

        path = null;
        return false;
    }
}
