/*
 * Reads per-interface connection details from the native WLAN API and registers for its
 * notifications, all through one client handle. Every public member except Dispose first checks
 * that the handle is neither invalid nor closed, then passes it to a native call whose error
 * result goes through ThrowIfError. Connection info is built by pairing each interface record from
 * WlanEnumInterfaces with the current-connection attributes that WlanQueryInterface returns for
 * the same interface GUID. Dispose closes the handle, and later calls that check it throw
 * InvalidOperationException.
 */
namespace Foundation.Common.Networking
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.InteropServices;
    using Foundation.Annotations;
    using Foundation.Common.Interop;
    using Foundation.Common.Networking.Wireless;
    using Foundation.Common.Networking.Wireless.Notification;
    using NLog;

    /// <summary>
    /// Wireless LAN client.
    /// </summary>
    public sealed class WlanClient : IDisposable
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Closed by Dispose, so disposing a client built over a borrowed handle also closes the
        /// lender's handle.
        /// </summary>
        private readonly SafeWlanClientHandle clientHandle;

        internal WlanClient(SafeWlanClientHandle clientHandle)
        {
            Check.NotNull(clientHandle, nameof(clientHandle));
            // Rejects an invalid or closed handle up front, so a new client never starts with a
            // handle it cannot use.
            Check.Condition(() => IsValidHandle(clientHandle), nameof(clientHandle), "Safe handle is invalid.");

            this.clientHandle = clientHandle;
        }

        /// <inheritdoc />
        public void Dispose()
        {
            this.clientHandle.Dispose();
        }

        /// <summary>
        /// Enumerates the WLAN connections.
        /// </summary>
        /// <returns>A WLAN connections enumerable.</returns>
        public IEnumerable<WlanConnectionInfo> EnumerateWirelessConnectionInfo()
        {
            // Because this is an iterator, this check and the interface enumeration run only when
            // enumeration starts, not when the method is called; the attributes for each interface
            // are then queried one at a time as the caller advances.
            this.ThrowIfInvalidClientHandle();

            foreach (var interfaceInfo in this.GetInterfaceInfos())
            {
                var connectionAttributes = this.QueryConnectionAttributes(interfaceInfo.InterfaceGuid);
                var connectionInfo = new WlanConnectionInfo(in interfaceInfo, in connectionAttributes);

                yield return connectionInfo;
            }
        }

        /// <summary>
        /// Queries the wireless connection information.
        /// </summary>
        /// <param name="interfaceGuid">The interface unique identifier.</param>
        /// <returns>A WLAN connection attributes instance.</returns>
        public WlanConnectionInfo QueryWirelessConnectionInfo(Guid interfaceGuid)
        {
            this.ThrowIfInvalidClientHandle();

            // When no interface matches, interfaceInfo is the default value. The attributes are
            // still queried with the caller's GUID either way.
            var interfaceInfo = this.GetInterfaceInfos().FirstOrDefault(info => info.InterfaceGuid == interfaceGuid);
            var connectionAttributes = this.QueryConnectionAttributes(interfaceGuid);

            return new WlanConnectionInfo(in interfaceInfo, in connectionAttributes);
        }

        /// <summary>
        /// Registers the notification.
        /// </summary>
        /// <param name="notificationSource">The notification source.</param>
        /// <param name="ignoreDuplicate">if set to <c>true</c> ignores duplicated notifications.</param>
        /// <param name="callback">The callback.</param>
        /// <param name="context">The context.</param>
        /// <returns>A previously registered notification source.</returns>
        public WlanNotificationSource RegisterNotification(WlanNotificationSource notificationSource, bool ignoreDuplicate, Wlan.WlanNotificationCallback callback, object context = null)
        {
            Check.NotNull(callback, nameof(callback));

            this.ThrowIfInvalidClientHandle();

            // The casts map the public notification source enum to its native counterpart and
            // back. The native side holds only a pointer to the callback, so the caller must keep
            // the delegate reachable for as long as it stays registered.
            _ = NetworkErrorExtensions.ThrowIfError(
                result: UnsafeNativeMethods.WlanRegisterNotification(
                    clientHandle: this.clientHandle,
                    notifSource: (UnsafeNativeMethods.WLAN_NOTIFICATION_SOURCE)notificationSource,
                    ignoreDuplicate: ignoreDuplicate,
                    callback: callback,
                    callbackContext: IntPtr.Zero,
                    reserved: IntPtr.Zero,
                    prevNotifSource: out var previousNotifySource));

            // This is the source set that was registered before this call, not the one just passed
            // in.
            return (WlanNotificationSource)previousNotifySource;
        }

        /// <summary>
        /// Registers virtual station notification.
        /// </summary>
        /// <param name="register">if set to <c>true</c> the notifications will be sent.</param>
        public void RegisterVirtualStationNotification(bool register)
        {
            this.ThrowIfInvalidClientHandle();

            _ = NetworkErrorExtensions.ThrowIfError(
                result: UnsafeNativeMethods.WlanRegisterVirtualStationNotification(
                    clientHandle: this.clientHandle,
                    clientState: register ? uint.MaxValue : 0,
                    reserved: IntPtr.Zero));
        }

        private static bool IsValidHandle(SafeHandle handle)
        {
            // Both states are needed: a handle that was opened and later disposed is closed but
            // not necessarily invalid.
            return !handle.IsInvalid && !handle.IsClosed;
        }

        private IEnumerable<UnsafeNativeMethods.WLAN_INTERFACE_INFO> GetInterfaceInfos()
        {
            Logger.Trace(CultureInfo.InvariantCulture, "Enumerating interface info.", "SOURCE");

            this.ThrowIfInvalidClientHandle();

            _ = NetworkErrorExtensions.ThrowIfError(UnsafeNativeMethods.WlanEnumInterfaces(this.clientHandle, reserved: 0, out var interfaceListPtr));
            return interfaceListPtr.InterfaceInfos;
        }

        private UnsafeNativeMethods.WLAN_CONNECTION_ATTRIBUTES QueryConnectionAttributes(Guid interfaceGuid)
        {
            Logger.Trace("{Source}: {Operation} {InterfaceGuid}.", "SOURCE", "Querying connection attributes from interface", interfaceGuid);

            this.ThrowIfInvalidClientHandle();
            // Starts as the invalid value and is passed by reference for the native call to fill
            // in; the value it reports is not read afterwards.
            var opCodeValueType = UnsafeNativeMethods.WLAN_OPCODE_VALUE_TYPE.wlan_opcode_value_type_invalid;
            _ = NetworkErrorExtensions.ThrowIfError(
                result: UnsafeNativeMethods.WlanQueryInterface(
                    clientHandle: this.clientHandle,
                    interfaceGuid: ref interfaceGuid,
                    opCode: UnsafeNativeMethods.WLAN_INTF_OPCODE.wlan_intf_opcode_current_connection,
                    reserved: IntPtr.Zero,
                    dataSize: out _,
                    data: out var connectionAttributes,
                    wlanOpcodeValueType: ref opCodeValueType));

            // Only the current-connection opcode is queried, so this holds the attributes of the
            // connection active at the time of the call.
            return connectionAttributes;
        }

        private void ThrowIfInvalidClientHandle()
        {
            if (!IsValidHandle(this.clientHandle))
            {
                throw new InvalidOperationException("Safe handle is invalid.");
            }
        }
    }
}
