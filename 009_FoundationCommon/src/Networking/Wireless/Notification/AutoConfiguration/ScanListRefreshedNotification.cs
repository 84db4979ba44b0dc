namespace Foundation.Common.Networking.Wireless.Notification.AutoConfiguration;

/// <summary>
/// Scan list refresh
/// </summary>
public sealed record ScanListRefreshedNotification : AutoConfigurationNotification
{
}
