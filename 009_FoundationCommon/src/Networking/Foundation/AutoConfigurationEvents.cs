using System;
using Foundation.Common;
using Foundation.Common.Networking;
using Foundation.Common.Networking.Wireless.Notification;
using Foundation.Common.Networking.Wireless.Notification.AutoConfiguration;
using NLog;

namespace Foundation.Networking.Wireless
{
	/// <summary>
	/// Raises the AutoConfig notifications of the WLAN service; it registers with the service when
	/// the first handler is added, and a machine without WLAN simply never raises them.
	/// </summary>
	public sealed class AutoConfigurationEvents : IAutoConfigurationEvents, IDisposable
	{
		private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

		private readonly object mSync = new object();
		private readonly Wlan.WlanNotificationCallback mCallback;
		private EventHandler<ValueEventArgs<ConnectionCompletedNotification>> mConnectionCompleted;
		private WlanClient mClient;
		private bool mRegistered;

		public AutoConfigurationEvents()
		{
			// Kept in a field so the delegate outlives every native callback.
			mCallback = OnNotification;
		}

		public event EventHandler<ValueEventArgs<ConnectionCompletedNotification>> ConnectionCompleted
		{
			add
			{
				lock (mSync)
				{
					mConnectionCompleted += value;
					Register();
				}
			}
			remove
			{
				lock (mSync)
				{
					mConnectionCompleted -= value;
				}
			}
		}

		public void Dispose()
		{
			lock (mSync)
			{
				mClient?.Dispose();
				mClient = null;
			}
		}

		private void Register()
		{
			if (mRegistered)
			{
				return;
			}

			mRegistered = true;
			try
			{
				mClient = Wlan.OpenClient();
				mClient.RegisterNotification(WlanNotificationSource.ACM, true, mCallback);
			}
			catch (Exception e) when (e is DllNotFoundException || e is TypeInitializationException || e is System.Runtime.InteropServices.ExternalException)
			{
				Logger.Warn(e, "WLAN notifications are not available.");
			}
		}

		private void OnNotification(WlanNotification notification, IntPtr context)
		{
			if (notification is ConnectionCompletedNotification completed)
			{
				mConnectionCompleted?.Invoke(this, new ValueEventArgs<ConnectionCompletedNotification>(completed));
			}
		}
	}
}
