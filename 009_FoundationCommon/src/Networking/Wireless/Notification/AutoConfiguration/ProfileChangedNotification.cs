namespace Foundation.Common.Networking.Wireless.Notification.AutoConfiguration;

/// <summary>
/// Profile changed
/// </summary>
public sealed record ProfileChangedNotification : AutoConfigurationNotification
{
}
