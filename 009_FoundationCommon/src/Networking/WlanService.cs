/*
 * Reads wireless connection state through one native WLAN client handle, opened lazily and shared
 * by all queries of an instance. Init runs on the first query; if opening fails with a missing
 * library or a known native error, an invalid handle is cached instead, so later queries find it
 * unusable. Each public query checks the handle through AcquireHandle and then calls into Wlan.
 * Service-not-active errors become a warning and other COM or Win32 errors become an error log
 * plus a report. The query then returns null, an empty sequence or false.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;

using Foundation.Common.Diagnostics;
using Foundation.Common.Interop;

using NLog;

namespace Foundation.Common.Networking
{
    public sealed class WlanService : IDisposable, IWlanService
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        private readonly Lazy<SafeWlanClientHandle> _wlanClientHandle;

        public WlanService()
        {
            // The thread-safe Lazy runs Init at most once, even under concurrent first calls. An
            // exception escaping Init would be cached and rethrown on each access.
            _wlanClientHandle = new Lazy<SafeWlanClientHandle>(Init, true);
        }

        /// <summary>
        /// The listed failures are logged rather than thrown: a missing native library is an error,
        /// a stopped service, invalid state or not-found code only a warning, and any other COM or
        /// Win32 error is also reported. Other ExternalException types are not caught here.
        /// </summary>
        private static SafeWlanClientHandle Init()
        {
            try
            {
                return Wlan.OpenHandle();
            }
            catch (DllNotFoundException ex)
            {
                Logger.Error(ex);
            }
            catch (ExternalException ex) when (IsServiceNotActive(ex))
            {
                Logger.Warn(ex);
            }
            catch (ExternalException ex) when (IsUnknownExternalException(ex))
            {
                Logger.Error(ex);
                ExceptionPolicy.ReportException(ex);
            }

            return Wlan.InvalidClientHandle;
        }

        private static bool IsUnknownExternalException(ExternalException ex) => ex is COMException || ex is Win32Exception;

        /// <summary>
        /// These Win32 codes mean the service is off, in an invalid state or not found. Every catch
        /// sequence checks this filter before IsUnknownExternalException, so these codes only warn.
        /// </summary>
        private static bool IsServiceNotActive(ExternalException ex)
            => ex is Win32Exception nativeException && ((Win32Error)nativeException.NativeErrorCode == Win32Error.ERROR_SERVICE_NOT_ACTIVE
                                                         || (Win32Error)nativeException.NativeErrorCode == Win32Error.ERROR_INVALID_STATE
                                                         || (Win32Error)nativeException.NativeErrorCode == Win32Error.ERROR_NOT_FOUND);

        public void Dispose()
        {
            // Avoids creating the handle just to close it when no query ever ran.
            if (!_wlanClientHandle.IsValueCreated)
                return;

            var handle = _wlanClientHandle.Value;
            // An invalid fallback handle, or one already closed, needs no disposal. After disposal
            // AcquireHandle reports false, so later queries return their empty results.
            if (handle.IsClosed || handle.IsInvalid)
                return;

            handle.Dispose();
        }

        public WlanAdapterInfo? GetActiveWlanAdapterInfo()
        {
            if (!AcquireHandle(out var handle))
                return null;

            try
            {
                // When no interface is connected, FirstOrDefault yields a default struct whose
                // profile name is null, so the method returns null.
                var activeConnection = Wlan.EnumerateWirelessConnectionInfo(handle).FirstOrDefault(connection => connection.IsConnected);

                return activeConnection.ProfileName != null
                           ? new WlanAdapterInfo(activeConnection.ProfileName, activeConnection.IsSecure)
                           : null;
            }
            catch (ExternalException ex) when (IsServiceNotActive(ex))
            {
                Logger.Warn(CultureInfo.InvariantCulture, "Cannot enumerate WLAN info - {0}", ex.Message);
            }
            catch (ExternalException ex) when (IsUnknownExternalException(ex))
            {
                Logger.Error(ex, "Unknown failure enumerating WLAN connections");
                ExceptionPolicy.ReportException(ex);
            }

            return null;
        }

        public IEnumerable<WlanConnectionInfo> EnumerateWirelessConnectionInfo()
        {
            var none = Enumerable.Empty<WlanConnectionInfo>();

            if (!AcquireHandle(out var handle))
                return none;

            try
            {
                return Wlan.EnumerateWirelessConnectionInfo(handle);
            }
            catch (ExternalException ex) when (IsServiceNotActive(ex))
            {
                Logger.Warn(CultureInfo.InvariantCulture, "Cannot enumerate WLAN info - {0}", ex.Message);
            }
            catch (ExternalException ex) when (IsUnknownExternalException(ex))
            {
                Logger.Error(ex, "Unknown failure enumerating WLAN connections");
                ExceptionPolicy.ReportException(ex);
            }

            return none;
        }

        public bool TryQueryWirelessConnectionInfo(Guid interfaceGuid, out WlanConnectionInfo connectionInfo)
        {
            // Assigned first so the out value is the default on every false return.
            connectionInfo = default;

            if (!AcquireHandle(out var handle))
                return false;

            try
            {
                connectionInfo = Wlan.QueryWirelessConnectionInfo(handle, interfaceGuid);
                return true;
            }
            catch (ExternalException ex) when (IsServiceNotActive(ex))
            {
                Logger.Warn(CultureInfo.InvariantCulture, "Cannot enumerate WLAN info - {0}", ex.Message);
            }
            catch (ExternalException ex) when (IsUnknownExternalException(ex))
            {
                Logger.Error(ex, "Unknown failure enumerating WLAN connections");
                ExceptionPolicy.ReportException(ex);
            }

            return false;
        }

        private bool AcquireHandle(out SafeWlanClientHandle handle)
        {
            handle = _wlanClientHandle.Value;
            // Reading Value triggers Init on first use.
            return !handle.IsClosed && !handle.IsInvalid;
        }
    }
}
