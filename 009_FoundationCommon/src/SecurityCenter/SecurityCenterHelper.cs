/*
 * Wraps Windows Security Center through a COM product list and a native change-registration call.
 * EnumerateProducts is an iterator: it creates the list, initializes it for one provider, and
 * yields a SecurityProduct per item with its converted state, name and icon. Each item, and then
 * the list, is released in finally blocks. RegisterForChanges hands a native callback to
 * WscRegisterForChanges and returns the registration handle for the caller to own.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using Foundation.Annotations;
using Foundation.Common.Interop;
using NLog;

namespace Foundation.Common.SecurityCenter
{
    public static class SecurityCenterHelper
    {
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int ThreadStartRoutine([In] IntPtr parameter);

        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();
        private static readonly Guid _cLSID_WSCProductList = new Guid("00000000-0000-0000-0000-000000000000");
        /// <summary>
        /// Resolved once when the class is initialized and reused by every enumeration.
        /// </summary>
        private static readonly Type _typeFromCLSID = Type.GetTypeFromCLSID(_cLSID_WSCProductList, true);

        public static IEnumerable<SecurityProduct> EnumerateProducts(WscSecurityProvider provider)
        {
            // Nothing here runs until the caller starts enumerating, because the method is an
            // iterator.
            UnsafeNativeMethods.IWSCProductList productList = (UnsafeNativeMethods.IWSCProductList)Activator.CreateInstance(_typeFromCLSID);

            try
            {
                uint actionCentersCount;
                productList.Initialize(provider, out actionCentersCount);
                // The count from Initialize is overwritten here, so the loop bound comes from
                // get_Count alone; a count of zero yields nothing.
                productList.get_Count(out actionCentersCount);

                for (uint i = 0; i != actionCentersCount; ++i)
                {
                    var product = productList.get_Item(i);

                    try
                    {
                        product.get_ProductState(out UnsafeNativeMethods.WSC_SECURITY_PRODUCT_STATE state);

                        product.get_ProductName(out string productName);

                        product.get_ProductIcon(out IntPtr productIcon);

                        // The item's COM object stays alive while the caller holds this product;
                        // it is released only when the caller asks for the next item or disposes
                        // the enumerator.
                        yield return new SecurityProduct(provider, GetProviderState(state), productName, productIcon);
                    }
                    finally
                    {
                        Marshal.ReleaseComObject(product);
                    }
                }
            }
            finally
            {
                Marshal.ReleaseComObject(productList);
            }
        }

        /// <summary>
        /// Registers for security center product changes.
        /// </summary>
        public static IDisposable RegisterForChanges(ThreadStartRoutine callback, IntPtr context = default(IntPtr))
        {
            // Native code keeps only a function pointer, so the caller must keep the delegate
            // reachable for as long as the registration lives.
            Check.NotNull(callback, nameof(callback));

            HRESULT result;
            SafeWscCallbackRegistrationHandle wscNotificationHandle;

            result = UnsafeNativeMethods.WscRegisterForChanges(IntPtr.Zero, out wscNotificationHandle, callback, context);

            // On failure the handle is logged and ThrowIfFailed throws, so no handle is returned.
            if (result.Failed)
            {
                _logger.Error(CultureInfo.InvariantCulture, "{0} failed. Handle={1}", "SecurityCenterHelper.RegisterForChanges", wscNotificationHandle);

                result.ThrowIfFailed();
            }

            return wscNotificationHandle;
        }

        private static WscSecurityProviderState GetProviderState(UnsafeNativeMethods.WSC_SECURITY_PRODUCT_STATE value)
        {
            switch (value)
            {
                case UnsafeNativeMethods.WSC_SECURITY_PRODUCT_STATE.WSC_SECURITY_PRODUCT_STATE_ON:
                    return WscSecurityProviderState.On;
                case UnsafeNativeMethods.WSC_SECURITY_PRODUCT_STATE.WSC_SECURITY_PRODUCT_STATE_OFF:
                    return WscSecurityProviderState.Off;
                case UnsafeNativeMethods.WSC_SECURITY_PRODUCT_STATE.WSC_SECURITY_PRODUCT_STATE_SNOOZED:
                    return WscSecurityProviderState.Snoozed;
                case UnsafeNativeMethods.WSC_SECURITY_PRODUCT_STATE.WSC_SECURITY_PRODUCT_STATE_EXPIRED:
                    return WscSecurityProviderState.Expired;
            }

            // Any state other than these four ends here, and the exception reaches the caller
            // while it enumerates products.
            throw new ArgumentOutOfRangeException(nameof(value), value, @"Failed to convert value.");
        }
    }
}
