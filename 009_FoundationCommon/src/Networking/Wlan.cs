using System;

namespace Foundation.Common.Networking
{
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using Foundation.Common.Interop;
    using Foundation.Common.Networking.Wireless.Notification;

    /// <summary>
    /// Provides access to WLAN API.
    /// </summary>
    public static class Wlan
    {
        /// <summary>
        /// Set once by the static constructor; every public entry point checks it so a missing
        /// library surfaces as a clear exception rather than a failed native call.
        /// </summary>
        private static readonly bool LibraryLoaded;

        static Wlan()
        {
            // Loading here means the probe runs only once per app domain, before any member of
            // this class is used.
            LibraryLoaded = SafeLoadLibrary.EnsureLibraryLoaded("wlanapi.dll");
        }

        /// <summary>
        /// Represents the callback export from Windows.
        /// </summary>
        /// <param name="notificationData">The notification data.</param>
        /// <param name="context">The context.</param>
        public delegate void WlanNotificationCallback([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Foundation.Common.Interop.UnsafeNativeMethods+WlanNotificationDataMarshaler")] WlanNotification notificationData, IntPtr context);

        /// <summary>
        /// Opens a WlanClient for communication with the operating system.
        /// </summary>
        /// <returns>An instance of <see cref="WlanClient" />.</returns>
        public static WlanClient OpenClient()
        {
            // Must run before the native call below, otherwise a missing library would fail inside
            // interop with a less useful error.
            EnsureLibraryLoaded();

            SafeWlanClientHandle safeHandle;
            // The negotiated version is discarded; only the handle is kept, and a failing result
            // throws before a client is built.
            _ = NetworkErrorExtensions.ThrowIfError(
                result: UnsafeNativeMethods.WlanOpenHandle(
                    clientVersion: 2,
                    pReserved: IntPtr.Zero,
                    pdwNegotiatedVersion: out _,
                    phClientHandle: out safeHandle));

            // The client takes ownership of the handle and releases it on dispose.
            return new WlanClient(safeHandle);
        }

        /// <summary>
        /// A handle that is never valid, for callers that could not open one.
        /// </summary>
        internal static readonly SafeWlanClientHandle InvalidClientHandle = new SafeWlanClientHandle();

        /// <summary>
        /// Opens a client handle that the caller owns and disposes.
        /// </summary>
        internal static SafeWlanClientHandle OpenHandle()
        {
            EnsureLibraryLoaded();

            UnsafeNativeMethods.WlanOpenHandle(clientVersion: 2, pReserved: IntPtr.Zero, pdwNegotiatedVersion: out _, phClientHandle: out SafeWlanClientHandle handle).ThrowIfError();
            return handle;
        }

        // The clients below borrow the caller's handle and are not disposed, so the handle stays open.
        internal static IEnumerable<WlanConnectionInfo> EnumerateWirelessConnectionInfo(SafeWlanClientHandle handle)
            => new WlanClient(handle).EnumerateWirelessConnectionInfo();

        internal static WlanConnectionInfo QueryWirelessConnectionInfo(SafeWlanClientHandle handle, Guid interfaceGuid)
            => new WlanClient(handle).QueryWirelessConnectionInfo(interfaceGuid);

        private static void EnsureLibraryLoaded()
        {
            if (!LibraryLoaded)
            {
                throw new DllNotFoundException("WLANAPI.dll was not found. This API is unavailable on this version of the operating system.");
            }
        }
    }
}
