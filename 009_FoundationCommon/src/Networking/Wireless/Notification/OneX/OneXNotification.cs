namespace Foundation.Common.Networking.Wireless.Notification.OneX
{
	/// <summary>
	/// Base of the notifications from the 802.1X module.
	/// </summary>
	public abstract record OneXNotification : WlanNotification
	{
	}
}
