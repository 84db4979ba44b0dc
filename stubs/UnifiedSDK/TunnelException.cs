// Stand-in for the outside UnifiedSDK library (not served): the tunnel error that
// 018 Reporting/Internal/ConnectionStartReport.cs reads the error code of.
using System;

namespace UnifiedSDK.Tunnel.Model.Exceptions
{
    public class TunnelException : Exception
    {
        public TunnelException(int error, string message) : base(message)
        {
            Error = error;
        }

        public int Error { get; }
    }
}
