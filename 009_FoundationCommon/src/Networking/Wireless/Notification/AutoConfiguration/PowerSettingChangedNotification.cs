namespace Foundation.Common.Networking.Wireless.Notification.AutoConfiguration;

/// <summary>
/// Power setting change
/// </summary>
public sealed record PowerSettingChangedNotification : AutoConfigurationNotification
{
    /// <summary>
    /// Data
    /// </summary>
    public WlanPowerSetting PowerSetting
    {
        get;
        // The init accessor is internal, so only code in this assembly can set the value, and only
        // during object initialization.
        internal init;
    }
}
