
/*
 * Sealed record that exposes one Details payload, fixed at initialization by code in this
 * assembly.
 */
namespace Foundation.Common.Networking.Wireless.Notification.MediaSpecific;

public sealed record ConnectedNotification : MediaSpecificNotification
{
	public WlanMsmNotificationData Details { get; internal init; }
}
