/*
 * Copies a native ONEX_STATUS into a managed, read-only object, casting raw numeric fields to
 * enums without validating them.
 */
using Foundation.Common.Interop;

namespace Foundation.Common.Networking.Wireless
{
    public sealed class OneXStatus
    {
        internal OneXStatus(in UnsafeNativeMethods.ONEX_STATUS status)
        {
            // Unchecked casts: a native value with no matching enum member is stored as an
            // undefined enum value rather than rejected.
            AuthenticationStatus = (OneXAuthenticationStatus)status.AuthenticationStatus;
            Reason = (OneXReasonCode)status.Reason;
            Error = status.Error;
        }

        public OneXAuthenticationStatus AuthenticationStatus { get; }

        public OneXReasonCode Reason { get; }

        public Win32Error Error { get; }
    }
}
