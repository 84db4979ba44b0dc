namespace Foundation.Common.Networking.Wireless.Notification.AutoConfiguration;

/// <summary>
/// Profile blocked
/// </summary>
public sealed record ProfileBlockedNotification : AutoConfigurationNotification
{
}
