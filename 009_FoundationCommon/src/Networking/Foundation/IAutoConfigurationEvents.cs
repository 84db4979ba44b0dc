using System;
using Foundation.Common;
using Foundation.Common.Networking.Wireless.Notification.AutoConfiguration;

namespace Foundation.Networking.Wireless
{
	/// <summary>
	/// Notifications of the WLAN AutoConfig service that the program acts on.
	/// </summary>
	public interface IAutoConfigurationEvents
	{
		event EventHandler<ValueEventArgs<ConnectionCompletedNotification>> ConnectionCompleted;
	}
}
