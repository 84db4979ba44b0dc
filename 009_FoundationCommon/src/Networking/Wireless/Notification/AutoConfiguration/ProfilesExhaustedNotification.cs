namespace Foundation.Common.Networking.Wireless.Notification.AutoConfiguration;

/// <summary>
/// Profiles exhausted
/// </summary>
public sealed record ProfilesExhaustedNotification : AutoConfigurationNotification
{
}
