using System;
using System.Runtime.InteropServices;
using System.Text;
using Foundation.Common.Networking.Wireless;
using Foundation.Common.Networking.Wireless.Notification.AutoConfiguration;
using Foundation.Common.Networking.Wireless.Notification;
using Xunit;

namespace Velbelor.Tests.Networking
{
	public class WlanNotificationTests
	{
		private static readonly ICustomMarshaler Marshaler = (ICustomMarshaler)typeof(WlanNotification).Assembly
			.GetType("Foundation.Common.Interop.UnsafeNativeMethods+WlanNotificationDataMarshaler")
			.GetMethod("GetInstance").Invoke(null, new object[] { null });

		// WLAN_NOTIFICATION_DATA followed by its WLAN_CONNECTION_NOTIFICATION_DATA (568 bytes) and profile XML.
		private static object Decode(uint source, uint code, Guid guid)
		{
			var payload = new byte[568 + 10];
			Encoding.Unicode.GetBytes("Home").CopyTo(payload, 4);
			BitConverter.GetBytes(7).CopyTo(payload, 516);
			Encoding.ASCII.GetBytes("HomeNet").CopyTo(payload, 520);
			BitConverter.GetBytes(1).CopyTo(payload, 552);
			BitConverter.GetBytes(1).CopyTo(payload, 556);
			Encoding.Unicode.GetBytes("<x/>").CopyTo(payload, 568);

			var data = Marshal.AllocHGlobal(payload.Length);
			var header = Marshal.AllocHGlobal(40);
			try
			{
				Marshal.Copy(payload, 0, data, payload.Length);
				Marshal.WriteInt32(header, 0, (int)source);
				Marshal.WriteInt32(header, 4, (int)code);
				Marshal.Copy(guid.ToByteArray(), 0, header + 8, 16);
				Marshal.WriteInt32(header, 24, payload.Length);
				Marshal.WriteIntPtr(header, IntPtr.Size == 8 ? 32 : 28, data);
				return Marshaler.MarshalNativeToManaged(header);
			}
			finally
			{
				Marshal.FreeHGlobal(header);
				Marshal.FreeHGlobal(data);
			}
		}

		[Fact]
		public void ConnectionCompletedIsDecodedWithItsNetwork()
		{
			var guid = Guid.NewGuid();

			var notification = Assert.IsType<ConnectionCompletedNotification>(Decode(0x08, 10, guid));

			Assert.Equal(guid, notification.InterfaceGuid);
			Assert.Equal("Home", notification.Details.ProfileName);
			Assert.Equal("HomeNet", notification.Details.Ssid);
			Assert.Equal(Dot11BssType.Infrastructure, notification.Details.BssType);
			Assert.True(notification.Details.SecurityEnabled);
			Assert.Equal("<x/>", notification.Details.ProfileXml);
			// Sources without notification records (here IHV) give nothing.
			Assert.Null(Decode(0x40, 10, guid));
		}
	}
}
