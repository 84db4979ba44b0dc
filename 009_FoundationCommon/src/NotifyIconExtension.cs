/*
 * Adds a ShowBalloonTip overload that shows a custom bitmap in a NotifyIcon balloon, which the
 * stock overloads do not accept. It reads NotifyIcon's non-public state by reflection (whether the
 * icon has been added, its hidden window, its icon id and the DesignMode flag). From these it
 * fills a NOTIFYICONDATA and sends it to the shell with NIM_MODIFY. The bitmap's icon handle is
 * created for the call and destroyed right after it.
 */
using Foundation.Annotations;
using Foundation.Common.Interop;
using System;
using System.Drawing;
using System.Reflection;
using System.Security;
using System.Windows.Forms;

namespace Foundation.Common
{
    public static class NotifyIconExtension
    {
        #region Static Fields and Constants

        [NotNull]
        private static CodeAccessPermission UnrestrictedWindows
        {
            get
            {
                var t = typeof(NotifyIcon)
                    .Assembly.GetType("System.Diagnostics.CodeAnalysis.SecurityPermissions")
                    .GetProperty("UnrestrictedWindows", BindingFlags.Static | BindingFlags.Public)
                    .GetValue(null, null);
                return (CodeAccessPermission)t;
            }
        }

        #endregion Static Fields and Constants

        #region Methods


        /// <summary>
        /// Gets a value indicating whether the icon is visible in the notification area of the taskbar.
        /// </summary>
        /// <returns>
        /// true if the icon is visible; otherwise, false.
        /// </returns>
        private static bool GetIsShown(this NotifyIcon c)
        {
            return (bool)typeof(NotifyIcon).GetField("added", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(c);
        }
        private static bool DesignMode(this NotifyIcon notifyIcon)
        {
            return (bool)typeof(NotifyIcon).BaseType.GetProperty("DesignMode", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(notifyIcon, null);
        }
        private static NativeWindow Gets(this NotifyIcon c)
        { 
            return (NativeWindow)typeof(NotifyIcon).GetField("window", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(c);
        }

        private static int Id(this NotifyIcon notifyIcon)
        {
            // The shell identifies the icon by this id together with the window handle set below.
            return (int)typeof(NotifyIcon).GetField("id", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(notifyIcon);
        }

        public static void ShowBalloonTip(this NotifyIcon notifyIcon, int timeout, string tipTitle, string tipText, Bitmap image)
        {
            Check.NotNull(notifyIcon, nameof(notifyIcon));

            if (image == null)
            {
                // Without an image the call falls back to the stock overload, so the checks below
                // apply only when a bitmap is given.
                notifyIcon.ShowBalloonTip(timeout, tipTitle, tipText, ToolTipIcon.None);
                return;
            }

            if (timeout < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(timeout));
            }

            if (string.IsNullOrEmpty(tipText))
            {
                throw new ArgumentException("cannot be null or empty", nameof(tipText));
            }

            // Returns without showing anything, rather than throwing, when the icon is not in the
            // notification area or the component is in design mode.
            if (!GetIsShown(notifyIcon) || DesignMode(notifyIcon))
            {
                return;
            }

            UnrestrictedWindows.Demand();
            var n = new UnsafeNativeMethods.NOTIFYICONDATA();
            if (Gets(notifyIcon).Handle == IntPtr.Zero)
            {
                // The shell needs a real window handle, so the hidden window is created on demand.
                Gets(notifyIcon).CreateHandle(new CreateParams());
            }

            n.hWnd = Gets(notifyIcon).Handle;
            n.uID = Id(notifyIcon);
            n.uFlags = UnsafeNativeMethods.NotifyFlags.NIF_INFO;
            n.uTimeoutOrVersion = timeout;
            n.szInfoTitle = tipTitle;
            n.szInfo = tipText;

            // NIIF_USER makes the shell use hBalloonIcon, and NIIF_LARGE_ICON asks for the large
            // size.
            n.dwInfoFlags = UnsafeNativeMethods.NotifyInfoFlags.NIIF_USER | UnsafeNativeMethods.NotifyInfoFlags.NIIF_LARGE_ICON;

            n.hBalloonIcon = image.GetHicon();
            UnsafeNativeMethods.Shell_NotifyIcon(UnsafeNativeMethods.NotifyCommand.NIM_MODIFY, n);

            // The error is captured before DestroyIcon runs so it reflects Shell_NotifyIcon; the
            // icon is destroyed even when an exception follows.
            Win32Error e = Win32Error.GetLastError();
            UnsafeNativeMethods.DestroyIcon(n.hBalloonIcon);
            if (e != Win32Error.ERROR_SUCCESS)
            {
                throw new System.ComponentModel.Win32Exception((int)e);
            }
        }

        #endregion Methods
    }
}
