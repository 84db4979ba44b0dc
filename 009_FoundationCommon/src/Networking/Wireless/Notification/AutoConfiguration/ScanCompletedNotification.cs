namespace Foundation.Common.Networking.Wireless.Notification.AutoConfiguration;

/// <summary>
/// Scan completed
/// </summary>
public sealed record ScanCompletedNotification : AutoConfigurationNotification
{
}
