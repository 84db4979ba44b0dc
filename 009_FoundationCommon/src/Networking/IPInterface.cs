using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using Foundation.Annotations;
using Foundation.Common.Interop;

namespace Foundation.Common.Networking
{
    /// <summary>
    /// <para>
    /// A collection of methods for working with properties in the <see cref="IPInterfaceRow"/> class. The properties defined for 
    /// <see cref="IPInterfaceRow"/> class  are used to configure the operation of the IP protocol stack on the computer for a network 
    /// interface.
    /// </para>
    /// </summary>
    [PublicAPI]
    public static class IPInterface
    {
        /// <summary>
        /// A callback that is called when network events occur.
        /// <para>
        /// It will be called when the NotificationType parameter is equal to <see cref="MibNotificationType.Add"/>, 
        /// <see cref="MibNotificationType.Delete"/>, or <see cref="MibNotificationType.Parameter"/>.
        /// </para>
        /// </summary>
        public delegate void IPInterfaceChangeCallback(
            [In] IntPtr context,
            [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Foundation.Common.Interop.UnsafeNativeMethods+IPInterfaceRowMarshaler")] IPInterfaceRow row,
            [In] MibNotificationType type);

        /// <summary>
        /// Registers for IP interface change notifications.
        /// </summary>
        /// <param name="addressFamily">The address family of one or more of either IPv4 and/or IPv6. </param>
        /// <param name="callback">The delegate called when network events occur.</param>
        /// <param name="context">The caller context passed to the delegate.</param>
        /// <param name="initial">If this parameter is true, notifications will be triggered for current state of the physical 
        /// interface.</param>
        /// <returns>
        /// If the operation succeeds, the NotifyIpInterfaceChange function returns <see cref="NetworkError.Success"/>, which actually 
        /// equals <see cref="Win32ErrorCode.NoError"/>.
        /// <para>
        /// If the operation fails, the NotifyIpInterfaceChange function returns a <see cref="NetworkError"/> error code reported by 
        /// the Internet Protocol Helper (IP Helper) APIs. Use the <see cref="NetworkError.HResult()"/> method to convert one of the 
        /// values documented in the "Error Codes" section to an HRESULT value. Use a HRESULT value to get a system-defined error message 
        /// by calling the FormatMessage Windows API function.
        /// </para>
        /// </returns>
        [NotNull]
        public static SafeHandle NotifyIpInterfaceChange(
            AddressFamily addressFamily,
            [NotNull] IPInterfaceChangeCallback callback,
            [CanBeNull] object context = null,
            bool initial = false)
        {
            // Unspecified is accepted alongside IPv4 and IPv6 so that one registration can cover
            // both families; any other family is rejected here, before the native call.
            Check.Condition(() => addressFamily == AddressFamily.Unspecified ||
                                  addressFamily == AddressFamily.InterNetwork ||
                                  addressFamily == AddressFamily.InterNetworkV6, "addressFamily", 
                                  "If used, address family must be either IPv4 or IPv6.");
            // The callback is checked up front because the native registration needs a delegate to
            // call back into.
            Check.NotNull(callback, "callback");

            SafeMibNotificationHandle notificationHandle;
            // ThrowIfError turns a non-success NetworkError into an exception, so this method only
            // returns when the registration succeeded.
            UnsafeNativeMethods.NotifyIpInterfaceChange(addressFamily, callback, IntPtr.Zero, initial, out notificationHandle).ThrowIfError();
            // The handle owns the registration; disposing it is how the caller stops receiving
            // notifications.
            return notificationHandle;
        }

        /// <summary>
        /// Retrieves the information for the current state of an interface entry on the local computer.
        /// </summary>
        /// <param name="interfaceIndex">
        /// The local index value of the network interface for the route. This index value corresponds to the
        /// <see cref="N:System.Net.NetworkInformation.NetworkInterface.GetAllIPv4Interfaces().Index"/> or
        /// <see cref="N:System.Net.NetworkInformation.NetworkInterface.GetAllIPv6Interfaces().Index"/> property.
        /// </param>
        /// <param name="addressFamily">The address family of one or more of either IPv4 and/or IPv6. </param>
        /// <exception cref="InsufficientBufferException">
        /// The buffer pointed to by the Table parameter is not large enough, or is a zero-length buffer.
        /// </exception>
        /// <exception cref="NotSupportedException">
        /// The requested information is not present or supported by the local IP stack.
        /// </exception>
        public static NetworkInterfaceManagementInfo GetInterfaceInfo(NetworkInterfaceIndex interfaceIndex, AddressFamily addressFamily)
        {
            // Lookup errors from GetInterface come through as exceptions, so no info object is
            // ever built from a row the native call failed to fill.
            return new NetworkInterfaceManagementInfo(GetInterface(interfaceIndex, addressFamily));
        }

        /// <summary>
        /// Disables the operating system from ignoring routes configured as default routes.
        /// </summary>
        /// <param name="interfaceIndex">
        /// The local index value of the network interface for the route. This index value corresponds to the
        /// <see cref="N:System.Net.NetworkInformation.NetworkInterface.GetAllIPv4Interfaces().Index"/> or
        /// <see cref="N:System.Net.NetworkInformation.NetworkInterface.GetAllIPv6Interfaces().Index"/> property.
        /// </param>
        /// <param name="addressFamily">The address family of one or more of either IPv4 and/or IPv6. </param>
        public static void DisableIgnoringDefaultRoutes(NetworkInterfaceIndex interfaceIndex, AddressFamily addressFamily)
        {
            IPInterfaceRow row;
            // The row is read from the current entry first so every field not set below keeps its
            // current value, and the set call does not overwrite unrelated interface settings.
            row = GetInterface(interfaceIndex, addressFamily);

            row.Family = addressFamily;
            // Only the index identifies the interface here; the LUID comes from the current
            // entry.
            row.InterfaceIndex = (NetworkInterfaceIndex) interfaceIndex.Index;
            // Only this setting is changed on purpose; the rest of the row goes back to the system
            // with its current values.
            row.DisableDefaultRoutes = false;// Do not ignore default routes at start up (Windows XP only).
            // The set call fails for an IPv4 row unless its site prefix length is zero, which the
            // row read above may not have.
            if (addressFamily == AddressFamily.InterNetwork)
                row.SitePrefixLength = 0;

            // The row is written back as a whole, so anything not set above is applied as the
            // current value.
            UnsafeNativeMethods.SetIpInterfaceEntry(row).ThrowIfError();
        }

        /// <summary>
        /// Retrieves the information for the current state of an interface entry on the local computer.
        /// </summary>
        /// <param name="source">Specifies the interface entry to get.</param>
        /// <exception cref="InsufficientBufferException">
        /// The buffer pointed to by the Table parameter is not large enough, or is a zero-length buffer.
        /// </exception>
        /// <exception cref="NotSupportedException">
        /// The requested information is not present or supported by the local IP stack.
        /// </exception>
        public static IPInterfaceRow GetInterface(IPInterfaceRow source)
        {
            // A null source is rejected before any of its fields are read.
            Check.NotNull(source, "row");

            IPInterfaceRow row;
            // The row is initialized before use so the fields the lookup does not key on start
            // from defined values.
            UnsafeNativeMethods.InitializeIpInterfaceEntry(out row);

            // Family, index and LUID are the only fields copied; they are what the native lookup
            // uses to find the entry, and every other value in source is ignored.
            row.Family = source.Family;
            row.InterfaceIndex = source.InterfaceIndex;
            row.InterfaceLuid = source.InterfaceLuid;

            // On success the native call overwrites the rest of the row with the current state of
            // the interface.
            UnsafeNativeMethods.GetIpInterfaceEntry(row).ThrowIfError();
            // A new row is returned; source is not changed.
            return row;
        }

        /// <summary>
        /// Retrieves the information for the current state of an interface entry on the local computer.
        /// </summary>
        /// <param name="interfaceIndex">
        ///  The local index value of the network interface for the route. This index value corresponds to the 
        ///  <see cref="N:System.Net.NetworkInformation.NetworkInterface.GetAllIPv4Interfaces().Index" /> or 
        ///  <see cref="N:System.Net.NetworkInformation.NetworkInterface.GetAllIPv6Interfaces().Index" /> property.
        /// </param>
        /// <param name="addressFamily">The address family of one or more of either IPv4 and/or IPv6. </param>
        /// <exception cref="InsufficientBufferException">
        /// The buffer pointed to by the Table parameter is not large enough, or is a zero-length buffer.
        /// </exception>
        /// <exception cref="NotSupportedException">
        /// The requested information is not present or supported by the local IP stack.
        /// </exception>
        public static IPInterfaceRow GetInterface(NetworkInterfaceIndex interfaceIndex, AddressFamily addressFamily)
        {
            IPInterfaceRow row;
            // As in the other overload, the row starts from initialized defaults and only the key
            // fields are filled in.
            UnsafeNativeMethods.InitializeIpInterfaceEntry(out row);

            row.Family = addressFamily;
            // The LUID is left at its initialized value, so the lookup relies on family and index
            // alone.
            row.InterfaceIndex = (NetworkInterfaceIndex)interfaceIndex.Index;

            // An unknown index or an unsupported family surfaces here as an exception rather than
            // as an empty row.
            UnsafeNativeMethods.GetIpInterfaceEntry(row).ThrowIfError();
            return row;
        }

        /// <summary>
        /// Retrieves the IP interface entries on the local computer.
        /// </summary>
        /// <param name="addressFamily">The address family of one or more of either IPv4 and/or IPv6. </param>
        /// <exception cref="InsufficientBufferException">
        /// The buffer pointed to by the Table parameter is not large enough, or is a zero-length buffer.
        /// </exception>
        /// <exception cref="NotSupportedException">
        /// The requested information is not present or supported by the local network stack.
        /// </exception>
        public static IEnumerable<IPInterfaceRow> EnumIPInterfaceTable(AddressFamily addressFamily)
        {
            // The native enumeration handles buffer sizing and error reporting, so this method
            // adds no checks of its own, including on addressFamily.
            return UnsafeNativeMethods.EnumIpInterfaceTable(addressFamily);
        }
    }
}
