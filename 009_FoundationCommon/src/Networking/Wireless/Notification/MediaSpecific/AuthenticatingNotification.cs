
/*
 * Media-specific notification carrying one Details value that only this assembly can initialize.
 */
namespace Foundation.Common.Networking.Wireless.Notification.MediaSpecific;

public sealed record AuthenticatingNotification : MediaSpecificNotification
{
	public WlanMsmNotificationData Details { get; internal init; }
}
