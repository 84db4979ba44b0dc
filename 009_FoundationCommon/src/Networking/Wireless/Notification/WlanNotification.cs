using System;

namespace Foundation.Common.Networking.Wireless.Notification
{
	/// <summary>
	/// Base of the notifications the WLAN AutoConfig service sends; each names the interface it is about.
	/// </summary>
	public abstract record WlanNotification
	{
		public Guid InterfaceGuid { get; internal init; }
	}
}
