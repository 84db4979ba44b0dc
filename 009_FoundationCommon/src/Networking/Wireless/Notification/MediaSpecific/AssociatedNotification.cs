
/*
 * Immutable media-specific notification holding one Details value, assigned only by code in this
 * assembly.
 */
namespace Foundation.Common.Networking.Wireless.Notification.MediaSpecific;

public sealed record AssociatedNotification : MediaSpecificNotification
{
	public WlanMsmNotificationData Details { get; internal init; }
}
