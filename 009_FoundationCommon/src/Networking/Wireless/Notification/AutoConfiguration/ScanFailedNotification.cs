namespace Foundation.Common.Networking.Wireless.Notification.AutoConfiguration;

/// <summary>
/// Scan failed
/// </summary>
public sealed record ScanFailedNotification : AutoConfigurationNotification
{
    /// <summary>
    /// Reason for failure
    /// </summary>
    public WlanReasonCode Reason
    {
        // Only this assembly can assign the reason, and only while initializing.
        get;
        internal init;
    }
}
