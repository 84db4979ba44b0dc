using System;

namespace Foundation.Common.SecurityCenter;

/// <summary>
/// Security providers state.
/// </summary>
[Flags]
public enum WscSecurityProviderState
{
    /// <summary>
    /// The security provider is turned off.
    /// </summary>
    Off = 0x0,
    /// <summary>
    /// The existence of the security provider is not reported to the Security Center, but we are not sure if the security provider is on or off.
    /// </summary>
    Unknown = 0x1,
    /// <summary>
    /// The security provider is on.
    /// </summary>
    On = 0x10,
    /// <summary>
    /// The security provider is snoozed. This flag is only used by the Antivirus security provider.
    /// </summary>
    Snoozed = 0x20,
    /// <summary>
    /// The security provider is expired. This flag is only used by the Antivirus security provider.
    /// </summary>
    Expired = 0x40
}
