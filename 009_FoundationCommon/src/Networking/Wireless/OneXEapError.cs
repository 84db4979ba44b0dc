/*
 * Immutable record holding the details of one 802.1X EAP error: Win32 error codes, the EAP method
 * type, three GUIDs and two strings. Properties are settable only within this assembly during
 * initialization, and record semantics give value equality.
 */
using System;

using Foundation.Common.Interop;

namespace Foundation.Common.Networking.Wireless
{
    public sealed record OneXEapError
    {
        public Win32Error WinError { get; internal init; }

        public EapMethodType Type { get; internal init; }

        public Win32Error ReasonCode { get; internal init; }

        public Guid RootCauseGuid { get; internal init; }

        public Guid RepairGuid { get; internal init; }

        public Guid HelpLinkGuid { get; internal init; }

        public string RootCauseString { get; internal init; }

        public string RepairString { get; internal init; }
    }
}
