
/*
 * Sealed record with value equality that exposes a single Details payload, initialized only
 * internally.
 */
namespace Foundation.Common.Networking.Wireless.Notification.MediaSpecific;

public sealed record AssociatingNotification : MediaSpecificNotification
{
	public WlanMsmNotificationData Details { get; internal init; }
}
