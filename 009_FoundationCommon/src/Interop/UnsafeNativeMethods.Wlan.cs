using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Text;
using Foundation.Common.Networking;
using Foundation.Common.Networking.Wireless;
using Foundation.Common.Networking.Wireless.Notification;
using Foundation.Common.Networking.Wireless.Notification.AutoConfiguration;
using Foundation.Common.Networking.Wireless.Notification.MediaSpecific;
using Windows.Win32.NetworkManagement.WiFi;

namespace Windows.Win32.NetworkManagement.WiFi
{
	/// <summary>WLAN_NOTIFICATION_DATA as wlanapi.h lays it out.</summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct WLAN_NOTIFICATION_DATA
	{
		public uint NotificationSource;
		public uint NotificationCode;
		public Guid InterfaceGuid;
		public uint dwDataSize;
		public IntPtr pData;
	}

	[StructLayout(LayoutKind.Sequential)]
	internal struct DOT11_SSID
	{
		public uint uSSIDLength;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
		public byte[] ucSSID;

		public override string ToString() => ucSSID == null ? string.Empty : Encoding.UTF8.GetString(ucSSID, 0, (int)Math.Min(uSSIDLength, 32));
	}

	/// <summary>WLAN_CONNECTION_NOTIFICATION_DATA without its trailing variable-length profile XML.</summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	internal struct WLAN_CONNECTION_NOTIFICATION_DATA
	{
		public WlanConnectionMode wlanConnectionMode;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
		public string strProfileName;
		public DOT11_SSID dot11Ssid;
		public Dot11BssType dot11BssType;
		public int bSecurityEnabled;
		public uint wlanReasonCode;
		public uint dwFlags;
	}

	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	internal struct WLAN_MSM_NOTIFICATION_DATA
	{
		public WlanConnectionMode wlanConnectionMode;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
		public string strProfileName;
		public DOT11_SSID dot11Ssid;
		public Dot11BssType dot11BssType;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
		public byte[] dot11MacAddr;
		public int bSecurityEnabled;
		public int bFirstPeer;
		public int bLastPeer;
		public uint wlanReasonCode;
	}

	[StructLayout(LayoutKind.Sequential)]
	internal struct WLAN_PHY_RADIO_STATE
	{
		public uint dwPhyIndex;
		public Dot11RadioState dot11SoftwareRadioState;
		public Dot11RadioState dot11HardwareRadioState;
	}
}

namespace Foundation.Common.Interop
{
	internal static partial class UnsafeNativeMethods
	{
		[Flags]
		public enum WLAN_NOTIFICATION_SOURCE : uint
		{
			WLAN_NOTIFICATION_SOURCE_NONE = 0,
			WLAN_NOTIFICATION_SOURCE_ONEX = 0x04,
			WLAN_NOTIFICATION_SOURCE_ACM = 0x08,
			WLAN_NOTIFICATION_SOURCE_MSM = 0x10,
			WLAN_NOTIFICATION_SOURCE_SECURITY = 0x20,
			WLAN_NOTIFICATION_SOURCE_IHV = 0x40,
			WLAN_NOTIFICATION_SOURCE_HNWK = 0x80,
			WLAN_NOTIFICATION_SOURCE_ALL = 0xFFFF,
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public struct WLAN_INTERFACE_INFO
		{
			public Guid InterfaceGuid;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
			public string InterfaceDescription;
			public WLAN_INTERFACE_STATE IsState;
		}

		/// <summary>
		/// The interfaces WlanEnumInterfaces listed, copied out of the native list.
		/// </summary>
		public sealed class WLAN_INTERFACE_INFO_LIST
		{
			public WLAN_INTERFACE_INFO_LIST(IReadOnlyList<WLAN_INTERFACE_INFO> interfaceInfos)
			{
				InterfaceInfos = interfaceInfos;
			}

			public IReadOnlyList<WLAN_INTERFACE_INFO> InterfaceInfos { get; }
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct ONEX_STATUS
		{
			public uint AuthenticationStatus;
			public uint Reason;
			public Win32Error Error;
		}

		[DllImport("wlanapi.dll")]
		public static extern Win32Error WlanOpenHandle(uint clientVersion, IntPtr pReserved, out uint pdwNegotiatedVersion, out SafeWlanClientHandle phClientHandle);

		[DllImport("wlanapi.dll", EntryPoint = "WlanEnumInterfaces")]
		private static extern Win32Error WlanEnumInterfacesNative(SafeWlanClientHandle clientHandle, IntPtr reserved, out IntPtr interfaceList);

		[DllImport("wlanapi.dll", EntryPoint = "WlanQueryInterface")]
		private static extern Win32Error WlanQueryInterfaceNative(SafeWlanClientHandle clientHandle, ref Guid interfaceGuid, WLAN_INTF_OPCODE opCode, IntPtr reserved, out uint dataSize, out IntPtr data, ref WLAN_OPCODE_VALUE_TYPE wlanOpcodeValueType);

		[DllImport("wlanapi.dll")]
		public static extern Win32Error WlanRegisterNotification(SafeWlanClientHandle clientHandle, WLAN_NOTIFICATION_SOURCE notifSource, [MarshalAs(UnmanagedType.Bool)] bool ignoreDuplicate, Wlan.WlanNotificationCallback callback, IntPtr callbackContext, IntPtr reserved, out WLAN_NOTIFICATION_SOURCE prevNotifSource);

		[DllImport("wlanapi.dll")]
		public static extern Win32Error WlanRegisterVirtualStationNotification(SafeWlanClientHandle clientHandle, uint clientState, IntPtr reserved);

		[DllImport("wlanapi.dll")]
		private static extern void WlanFreeMemory(IntPtr memory);

		public static Win32Error WlanEnumInterfaces(SafeWlanClientHandle clientHandle, int reserved, out WLAN_INTERFACE_INFO_LIST interfaceList)
		{
			var infos = new List<WLAN_INTERFACE_INFO>();
			interfaceList = new WLAN_INTERFACE_INFO_LIST(infos);
			var result = WlanEnumInterfacesNative(clientHandle, new IntPtr(reserved), out var list);
			if (result != Win32Error.ERROR_SUCCESS)
			{
				return result;
			}

			try
			{
				// WLAN_INTERFACE_INFO_LIST: two DWORDs (count, index), then the entries.
				var count = Marshal.ReadInt32(list);
				var entry = IntPtr.Add(list, 8);
				var size = Marshal.SizeOf(typeof(WLAN_INTERFACE_INFO));
				for (var i = 0; i < count; i++)
				{
					infos.Add((WLAN_INTERFACE_INFO)Marshal.PtrToStructure(entry, typeof(WLAN_INTERFACE_INFO)));
					entry = IntPtr.Add(entry, size);
				}
			}
			finally
			{
				WlanFreeMemory(list);
			}

			return result;
		}

		public static Win32Error WlanQueryInterface(SafeWlanClientHandle clientHandle, ref Guid interfaceGuid, WLAN_INTF_OPCODE opCode, IntPtr reserved, out uint dataSize, out WLAN_CONNECTION_ATTRIBUTES data, ref WLAN_OPCODE_VALUE_TYPE wlanOpcodeValueType)
		{
			data = default;
			var result = WlanQueryInterfaceNative(clientHandle, ref interfaceGuid, opCode, reserved, out dataSize, out var pointer, ref wlanOpcodeValueType);
			if (result == Win32Error.ERROR_SUCCESS)
			{
				try
				{
					data = (WLAN_CONNECTION_ATTRIBUTES)Marshal.PtrToStructure(pointer, typeof(WLAN_CONNECTION_ATTRIBUTES));
				}
				finally
				{
					WlanFreeMemory(pointer);
				}
			}

			return result;
		}

		/// <summary>
		/// Turns the WLAN_NOTIFICATION_DATA a notification callback receives into the matching
		/// notification record; sources and codes without a record give null.
		/// </summary>
		internal sealed class WlanNotificationDataMarshaler : ICustomMarshaler
		{
			private static readonly WlanNotificationDataMarshaler Instance = new WlanNotificationDataMarshaler();

			public static ICustomMarshaler GetInstance(string cookie) => Instance;

			public object MarshalNativeToManaged(IntPtr pNativeData)
			{
				if (pNativeData == IntPtr.Zero) return null;

				var data = (WLAN_NOTIFICATION_DATA)Marshal.PtrToStructure(pNativeData, typeof(WLAN_NOTIFICATION_DATA));
				var guid = data.InterfaceGuid;
				switch ((WLAN_NOTIFICATION_SOURCE)data.NotificationSource)
				{
					case WLAN_NOTIFICATION_SOURCE.WLAN_NOTIFICATION_SOURCE_ACM:
						return ToAutoConfiguration(data, guid);
					case WLAN_NOTIFICATION_SOURCE.WLAN_NOTIFICATION_SOURCE_MSM:
						return ToMediaSpecific(data, guid);
					default:
						return null;
				}
			}

			private static WlanNotification ToAutoConfiguration(WLAN_NOTIFICATION_DATA data, Guid guid)
			{
				switch (data.NotificationCode)
				{
					case 1: return new AutoConfigurationEnabledNotification { InterfaceGuid = guid };
					case 2: return new AutoConfigurationDisabledNotification { InterfaceGuid = guid };
					case 3: return new BackgroundScanEnabledNotification { InterfaceGuid = guid };
					case 4: return new BackgroundScanDisabledNotification { InterfaceGuid = guid };
					case 5: return new BssTypeChangedNotification { InterfaceGuid = guid, BssType = (Dot11BssType)ReadInt(data) };
					case 7: return new ScanCompletedNotification { InterfaceGuid = guid };
					case 9: return new ConnectionStartedNotification { InterfaceGuid = guid, Details = ReadConnection(data) };
					case 10: return new ConnectionCompletedNotification { InterfaceGuid = guid, Details = ReadConnection(data) };
					case 11: return new ConnectionAttemptFailedNotification { InterfaceGuid = guid, Details = ReadConnection(data) };
					case 12: return new FilterListChangedNotification { InterfaceGuid = guid };
					case 13: return new InterfaceArrivedNotification { InterfaceGuid = guid };
					case 14: return new InterfaceRemovedNotification { InterfaceGuid = guid };
					case 15: return new ProfileChangedNotification { InterfaceGuid = guid };
					case 16: return new ProfileNameChangedNotification { InterfaceGuid = guid };
					case 17: return new ProfilesExhaustedNotification { InterfaceGuid = guid };
					case 18: return new NetworkNotAvailableNotification { InterfaceGuid = guid };
					case 19: return new NetworkAvailableNotification { InterfaceGuid = guid };
					case 20: return new DisconnectingNotification { InterfaceGuid = guid, Details = ReadConnection(data) };
					case 21: return new ServiceDisconnectedNotification { InterfaceGuid = guid, Details = ReadConnection(data) };
					case 22: return new AdhocNetworkStateChangedNotification { InterfaceGuid = guid, AdhocNetworkState = (WlanAdhocNetworkState)ReadInt(data) };
					case 23: return new ProfileUnblockedNotification { InterfaceGuid = guid };
					case 24: return new ScreenPowerChangedNotification { InterfaceGuid = guid };
					case 25: return new ProfileBlockedNotification { InterfaceGuid = guid };
					case 26: return new ScanListRefreshedNotification { InterfaceGuid = guid };
					case 27: return new OperationalStateChangedNotification { InterfaceGuid = guid };
					default: return null;
				}
			}

			private static WlanNotification ToMediaSpecific(WLAN_NOTIFICATION_DATA data, Guid guid)
			{
				switch (data.NotificationCode)
				{
					case 1: return new AssociatingNotification { InterfaceGuid = guid, Details = ReadMsm(data) };
					case 2: return new AssociatedNotification { InterfaceGuid = guid, Details = ReadMsm(data) };
					case 3: return new AuthenticatingNotification { InterfaceGuid = guid, Details = ReadMsm(data) };
					case 4: return new ConnectedNotification { InterfaceGuid = guid, Details = ReadMsm(data) };
					case 5: return new RoamingStartNotification { InterfaceGuid = guid, Details = ReadMsm(data) };
					case 6: return new RoamingEndNotification { InterfaceGuid = guid, Details = ReadMsm(data) };
					case 7:
						var radio = (WLAN_PHY_RADIO_STATE)Marshal.PtrToStructure(data.pData, typeof(WLAN_PHY_RADIO_STATE));
						return new RadioStateChangedNotification { InterfaceGuid = guid, PhysicalIndex = (int)radio.dwPhyIndex, SoftwareRadioState = radio.dot11SoftwareRadioState, HardwareRadioState = radio.dot11HardwareRadioState };
					case 8: return new SignalQualityChangedNotification { InterfaceGuid = guid, SignalQuality = ReadInt(data) };
					case 9: return new DisassociatingNotification { InterfaceGuid = guid, Details = ReadMsm(data) };
					case 10: return new DeviceDisconnectedNotification { InterfaceGuid = guid, Details = ReadMsm(data) };
					case 11: return new PeerJoinedNotification { InterfaceGuid = guid, Details = ReadMsm(data) };
					case 12: return new PeerLeftNotification { InterfaceGuid = guid, Details = ReadMsm(data) };
					case 13: return new AdapterRemovedNotification { InterfaceGuid = guid, Details = ReadMsm(data) };
					case 14: return new OperationModeChangedNotification { InterfaceGuid = guid, OperationMode = (Dot11OperationMode)(uint)ReadInt(data) };
					case 15: return new LinkDegradedNotification { InterfaceGuid = guid };
					case 16: return new LinkImprovedNotification { InterfaceGuid = guid };
					default: return null;
				}
			}

			private static int ReadInt(WLAN_NOTIFICATION_DATA data) => data.dwDataSize >= 4 ? Marshal.ReadInt32(data.pData) : 0;

			private static WlanConnectionNotificationData ReadConnection(WLAN_NOTIFICATION_DATA data)
			{
				var native = (WLAN_CONNECTION_NOTIFICATION_DATA)Marshal.PtrToStructure(data.pData, typeof(WLAN_CONNECTION_NOTIFICATION_DATA));
				var xmlOffset = Marshal.SizeOf(typeof(WLAN_CONNECTION_NOTIFICATION_DATA));
				return new WlanConnectionNotificationData
				{
					ConnectionMode = native.wlanConnectionMode,
					ProfileName = native.strProfileName,
					Ssid = native.dot11Ssid.ToString(),
					BssType = native.dot11BssType,
					SecurityEnabled = native.bSecurityEnabled != 0,
					ReasonCode = (WlanReasonCode)native.wlanReasonCode,
					Flags = (WlanConnectionNotificationDataFlags)native.dwFlags,
					ProfileXml = data.dwDataSize > xmlOffset ? Marshal.PtrToStringUni(IntPtr.Add(data.pData, xmlOffset)) : string.Empty,
				};
			}

			private static WlanMsmNotificationData ReadMsm(WLAN_NOTIFICATION_DATA data)
			{
				var native = (WLAN_MSM_NOTIFICATION_DATA)Marshal.PtrToStructure(data.pData, typeof(WLAN_MSM_NOTIFICATION_DATA));
				return new WlanMsmNotificationData
				{
					ConnectionMode = native.wlanConnectionMode,
					ProfileName = native.strProfileName,
					Ssid = native.dot11Ssid.ToString(),
					BssType = native.dot11BssType,
					MacAddress = new PhysicalAddress(native.dot11MacAddr ?? new byte[6]),
					SecurityEnabled = native.bSecurityEnabled != 0,
					FirstPeer = native.bFirstPeer != 0,
					LastPeer = native.bLastPeer != 0,
					ReasonCode = (WlanReasonCode)native.wlanReasonCode,
				};
			}

			public IntPtr MarshalManagedToNative(object managedObj) => throw new NotSupportedException();

			public void CleanUpNativeData(IntPtr pNativeData)
			{
			}

			public void CleanUpManagedData(object managedObj)
			{
			}

			public int GetNativeDataSize() => Marshal.SizeOf(typeof(WLAN_NOTIFICATION_DATA));
		}
	}
}
