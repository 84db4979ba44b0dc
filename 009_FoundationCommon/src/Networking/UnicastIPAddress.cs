/*
 * Wraps two native calls for unicast IP address entries: one registers for change notifications
 * and the other reads a single address entry. Both methods check their arguments first and pass
 * the native status to ThrowIfError. The callback's row argument is converted by the custom
 * marshaler named in the delegate's attribute.
 */
namespace Foundation.Common.Networking;

#region Using Directives

using System;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using Foundation.Annotations;
using Foundation.Common.Interop;
#endregion

public static class UnicastIPAddress
{

#region Static Methods

public static SafeHandle NotifyUnicastIPAddressChange(AddressFamily addressFamily,
                                                      UnicastIPAddressChangeCallback callback,
                                                      object context = null,
                                                      bool initial = false)
{
    // Only the unspecified, IPv4 and IPv6 families pass; any other value fails here, before the
    // native call.
    Check.Condition(() => addressFamily switch
        {
            AddressFamily.Unspecified => true,
            AddressFamily.InterNetwork => true,
            AddressFamily.InterNetworkV6 => true,
            _ => false
        },
        nameof(addressFamily),
        $"{nameof(addressFamily)} must be Unspecified, InterNetwork or InterNetworkV6.");
    Check.NotNull(callback, nameof(callback));

    SafeMibNotificationHandle handle;
    UnsafeNativeMethods.NotifyUnicastIpAddressChange(addressFamily,
            callback,
            IntPtr.Zero,
            initial,
            out handle)
        .ThrowIfError();

    return handle;
}

public static UnicastIPAddressRow GetUnicastIPAddressEntry(UnicastIPAddressRow row)
{
    Check.NotNull(row, nameof(row));

    // Copies only the key fields into a fresh row, so the native lookup writes its result into
    // that copy and the caller's row stays as it was.
    var targetRow = new UnicastIPAddressRow
    {
        Address = row.Address,
        InterfaceIndex = row.InterfaceIndex,
        InterfaceLuid = row.InterfaceLuid
    };

    UnsafeNativeMethods.GetUnicastIpAddressEntry(targetRow).ThrowIfError();

    return targetRow;
}
#endregion

#region Nested Types

public delegate void UnicastIPAddressChangeCallback(IntPtr context,
        [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Foundation.Common.Interop.UnsafeNativeMethods+UnicastIPAddressRowMarshaler")]
        UnicastIPAddressRow row,
        MibNotificationType type);
#endregion
}
