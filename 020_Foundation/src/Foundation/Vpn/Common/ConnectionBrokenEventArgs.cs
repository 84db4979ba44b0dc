/*
 * Carries the details of a broken connection as immutable event data: whether the cause was
 * internal, and a message passed through ThrowIfNullOrEmpty before either field is set.
 */
using Foundation.Common.Diagnostics;
using System;

namespace Foundation.Vpn.Common
{
    public sealed class ConnectionBrokenEventArgs : EventArgs
    {
        readonly bool isInternalError;
        readonly string message;

        public ConnectionBrokenEventArgs(bool isInternalError, string message)
        {
            message.ThrowIfNullOrEmpty();

            this.isInternalError = isInternalError;
            this.message = message;
        }

        public bool IsInternalError => isInternalError;

        public string Message => message;
    }
}
