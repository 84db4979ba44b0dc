using System;

namespace Foundation.Common.SecurityCenter;

/// <summary>
/// Security providers.
/// </summary>
[Flags]
public enum WscSecurityProvider
{
    /// <summary>
    /// Unknown security provider.
    /// </summary>
    None = 0x0,

    /// <summary>
    /// Firewall.
    /// </summary>
    Firewall = 0x1,
    /// <summary>
    /// Automatic update settings.
    /// </summary>
    AutoupdateSettings = 0x2,
    /// <summary>
    /// Antivirus.
    /// </summary>
    Antivirus = 0x4,
    /// <summary>
    /// Antispyware.
    /// </summary>
    Antispyware = 0x8,
    /// <summary>
    /// Internet settings (Internet Explorer).
    /// </summary>
    InternetSettings = 0x10,
    /// <summary>
    /// User account control (UAC).
    /// </summary>
    UserAccountControl = 0x20,
    /// <summary>
    /// Service (all services known to system).
    /// </summary>
    Service = 0x40,
    /// <summary>
    /// All security services.
    /// </summary>
    All = 0x7f
}
