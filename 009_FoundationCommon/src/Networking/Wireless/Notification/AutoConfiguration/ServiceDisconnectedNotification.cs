namespace Foundation.Common.Networking.Wireless.Notification.AutoConfiguration;

/// <summary>
/// Service ceases all connection
/// </summary>
public sealed record ServiceDisconnectedNotification : AutoConfigurationNotification
{
    /// <summary>
    /// Data
    /// </summary>
    public WlanConnectionNotificationData Details
    {
        get;
        // The details can be set only within this assembly during object creation.
        internal init;
    }
}
