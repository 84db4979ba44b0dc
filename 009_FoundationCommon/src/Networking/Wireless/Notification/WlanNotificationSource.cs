using System;

namespace Foundation.Common.Networking.Wireless.Notification;

/// <summary>
/// The valid notification sources. A combination of OR can be used to mark more than one
/// notification source in one notification registration.
/// </summary>
[Flags]
public enum WlanNotificationSource
{
    None = 0,
    /// <summary>
    /// All is 0xffff. It sets every low 16 bits, including bits that no named member uses, such as
    /// 0x1, 0x2, 0x100 and 0x200.
    /// </summary>
    All = 0xffff,
    OneX = 0x0004,
    ACM = 0x0008,
    MSM = 0x0010,
    Security = 0x0020,
    IHV = 0x0040,
    Hnwk = 0x0080,
    WFD = 0x0400,
    DeviceService = 0x0800
}
