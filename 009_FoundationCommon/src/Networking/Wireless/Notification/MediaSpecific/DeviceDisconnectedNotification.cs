
/*
 * Immutable notification wrapping one Details value that only internal code can set.
 */
namespace Foundation.Common.Networking.Wireless.Notification.MediaSpecific;

public sealed record DeviceDisconnectedNotification : MediaSpecificNotification
{
	public WlanMsmNotificationData Details { get; internal init; }
}
