/*
 * Notification with no members of its own, so its equality depends only on inherited state.
 */
namespace Foundation.Common.Networking.Wireless.Notification.MediaSpecific;

public sealed record Code59Notification : MediaSpecificNotification
{
}
