
/*
 * Sealed notification record whose one Details payload can be set only within this assembly.
 */
namespace Foundation.Common.Networking.Wireless.Notification.MediaSpecific;

public sealed record AdapterRemovedNotification : MediaSpecificNotification
{
	public WlanMsmNotificationData Details { get; internal init; }
}
