namespace Foundation.Common.Networking.Wireless.Notification.AutoConfiguration;

/// <summary>
/// Profile unblocked
/// </summary>
public sealed record ProfileUnblockedNotification : AutoConfigurationNotification
{
}
