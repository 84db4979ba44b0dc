using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using Foundation.Common.Networking;
using Microsoft.Win32.SafeHandles;

namespace Foundation.Common.Interop
{
	/// <summary>
	/// P/Invoke declarations of the Windows calls the foundation makes (026 holds the routing and WLAN-attribute part).
	/// </summary>
	internal static partial class UnsafeNativeMethods
	{
		public const uint DUPLICATE_SAME_ACCESS = 0x2;

		#region kernel32, user32, advapi32, shlwapi

		[DllImport("kernel32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool CloseHandle(IntPtr handle);

		[DllImport("kernel32.dll")]
		public static extern IntPtr GetCurrentProcess();

		[DllImport("kernel32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool TerminateProcess(SafeWaitHandle process, uint exitCode);

		[DllImport("kernel32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool GetExitCodeProcess(SafeWaitHandle process, out uint exitCode);

		[DllImport("kernel32.dll", SetLastError = true)]
		public static extern uint GetProcessId(SafeWaitHandle process);

		[DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "QueryFullProcessImageNameW")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool QueryFullProcessImageName(SafeWaitHandle process, uint flags, StringBuilder exeName, ref uint size);

		[DllImport("kernel32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool DuplicateHandle(HandleRef sourceProcess, SafeHandle sourceHandle, HandleRef targetProcess, out SafeWaitHandle targetHandle, uint desiredAccess, [MarshalAs(UnmanagedType.Bool)] bool inheritHandle, uint options);

		[DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern SafeLoadLibrary LoadLibraryExW(string fileName, IntPtr file, uint flags);

		[DllImport("kernel32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool FreeLibrary(IntPtr module);

		[DllImport("kernel32.dll", CharSet = CharSet.Ansi, SetLastError = true, BestFitMapping = false)]
		public static extern IntPtr GetProcAddress(SafeLoadLibrary module, string procName);

		[DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "LoadStringW")]
		public static extern int LoadString(IntPtr instance, uint id, StringBuilder buffer, int bufferMax);

		[DllImport("kernel32.dll", SetLastError = true)]
		public static extern IntPtr LocalFree(IntPtr memory);

		[DllImport("kernel32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool FindClose(IntPtr findFile);

		[DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "QueryDosDeviceW")]
		public static extern uint QueryDosDevice(string deviceName, StringBuilder targetPath, int max);

		[DllImport("user32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool DestroyIcon(IntPtr icon);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool IsWindowVisible(IntPtr window);

		[DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "GetClassNameW")]
		public static extern int GetClassName(IntPtr window, StringBuilder className, int maxCount);

		[DllImport("user32.dll", SetLastError = true)]
		public static extern int GetDlgCtrlID(IntPtr window);

		[DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "GetWindowTextLengthW")]
		public static extern int GetWindowTextLength(IntPtr window);

		[DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "GetWindowTextW")]
		public static extern int GetWindowText(IntPtr window, StringBuilder text, int maxCount);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool ShowWindow(IntPtr window, ShowWindowCommand command);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool ShowWindowAsync(IntPtr window, ShowWindowCommand command);

		[DllImport("user32.dll", CharSet = CharSet.Unicode, EntryPoint = "SendMessageW")]
		public static extern IntPtr SendMessage(IntPtr window, uint message, int wParam, int lParam);

		public enum ShowWindowCommand
		{
			SW_HIDE = 0,
			SW_SHOWNORMAL = 1,
			SW_SHOWMINIMIZED = 2,
			SW_SHOWMAXIMIZED = 3,
			SW_SHOWNOACTIVATE = 4,
			SW_SHOW = 5,
			SW_MINIMIZE = 6,
			SW_SHOWMINNOACTIVE = 7,
			SW_SHOWNA = 8,
			SW_RESTORE = 9,
		}

		[DllImport("shlwapi.dll", CharSet = CharSet.Unicode)]
		public static extern int SHLoadIndirectString(string source, StringBuilder outBuf, int outBufSize, IntPtr reserved);

		[DllImport("userenv.dll", CharSet = CharSet.Unicode)]
		public static extern int DeriveAppContainerSidFromAppContainerName(string appContainerName, out IntPtr sid);

		[DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "ConvertSidToStringSidW")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool ConvertSidToStringSid(IntPtr sid, out string stringSid);

		[DllImport("advapi32.dll")]
		public static extern IntPtr FreeSid(IntPtr sid);

		[DllImport("setupapi.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool SetupDiDestroyDeviceInfoList(IntPtr deviceInfoSet);

		[DllImport("powrprof.dll")]
		public static extern uint PowerUnregisterSuspendResumeNotification(IntPtr registrationHandle);

		[DllImport("user32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool UnregisterPowerSettingNotification(IntPtr handle);

		[DllImport("wscapi.dll")]
		public static extern HRESULT WscUnRegisterChanges(IntPtr registrationHandle);

		[Flags]
		public enum BrowseInfoFlags : uint
		{
			ReturnOnlyFileSystemDirectories = 0x00000001,
			DontGoBelowDomain = 0x00000002,
			StatusText = 0x00000004,
			ReturnFileSystemAncestors = 0x00000008,
			EditBox = 0x00000010,
			Validate = 0x00000020,
			NewDialogStyle = 0x00000040,
			BrowseIncludeUrls = 0x00000080,
			UsageHint = 0x00000100,
			NoNewFolderButton = 0x00000200,
			NoTranslateTargets = 0x00000400,
			BrowseForComputer = 0x00001000,
			BrowseForPrinter = 0x00002000,
			BrowseIncludeFiles = 0x00004000,
			Shareable = 0x00008000,
			BrowseFileJunctions = 0x00010000,
		}

		/// <summary>BROWSEINFOW.</summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public struct BrowseInfo
		{
			public Hwnd Hwnd;
			public IntPtr Root;
			public string DisplayName;
			public string Title;
			public BrowseInfoFlags Flags;
			public IntPtr Callback;
			public IntPtr LParam;
			public int Image;
		}

		[DllImport("shell32.dll", CharSet = CharSet.Unicode, EntryPoint = "SHBrowseForFolderW")]
		public static extern IntPtr SHBrowseForFolder(ref BrowseInfo browseInfo);

		[DllImport("shell32.dll", CharSet = CharSet.Unicode, EntryPoint = "SHGetPathFromIDListW")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool SHGetPathFromIDList(IntPtr itemIdList, StringBuilder path);

		[DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "SetDllDirectoryW")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool SetDllDirectory(string path);

		[Flags]
		public enum ShellFileInformationFlags : uint
		{
			Icon = 0x000000100,
			LargeIcon = 0x000000000,
			SmallIcon = 0x000000001,
			SysIconIndex = 0x000004000,
		}

		[Flags]
		public enum ImageListDrawStyle : uint
		{
			Normal = 0x00000000,
			Transparent = 0x00000001,
		}

		/// <summary>SHFILEINFOW; iIcon is an int, read through an IntPtr-sized field as the caller does.</summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public struct SHFILEINFO
		{
			public IntPtr hIcon;
			public IntPtr iIcon;
			public uint dwAttributes;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
			public string szDisplayName;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
			public string szTypeName;
		}

		[DllImport("shell32.dll", CharSet = CharSet.Unicode, EntryPoint = "SHGetFileInfoW")]
		public static extern IntPtr SHGetFileInfo(string path, uint fileAttributes, out SHFILEINFO fileInfo, uint fileInfoSize, uint flags);

		[DllImport("comctl32.dll", SetLastError = true)]
		public static extern IconHandle ImageList_GetIcon(IntPtr imageList, int index, uint flags);

		[DllImport("comctl32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool ImageList_Destroy(IntPtr imageList);

		[DllImport("dnsapi.dll", EntryPoint = "DnsFlushResolverCache", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool DnsFlushResolverCache();

		#endregion

		#region iphlpapi: interfaces and addresses

		/// <summary>
		/// IF_OPER_STATUS (RFC 2863).
		/// </summary>
		public enum NetworkInterfaceOperationalStatus
		{
			Up = 1,
			Down = 2,
			Testing = 3,
			Unknown = 4,
			Dormant = 5,
			NotPresent = 6,
			LowerLayerDown = 7,
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public struct MIB_IF_ROW2
		{
			public ulong InterfaceLuid;
			public uint InterfaceIndex;
			public Guid InterfaceGuid;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 257)]
			public string Alias;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 257)]
			public string Description;
			public uint PhysicalAddressLength;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
			public byte[] PhysicalAddress;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
			public byte[] PermanentPhysicalAddress;
			public uint Mtu;
			public NetworkInterfaceType Type;
			public uint TunnelType;
			public uint MediaType;
			public uint PhysicalMediumType;
			public uint AccessType;
			public uint DirectionType;
			public byte InterfaceAndOperStatusFlags;
			public NetworkInterfaceOperationalStatus OperStatus;
			public uint AdminStatus;
			public uint MediaConnectState;
			public Guid NetworkGuid;
			public uint ConnectionType;
			public ulong TransmitLinkSpeed;
			public ulong ReceiveLinkSpeed;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 18)]
			public ulong[] Counters;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct MIB_IFSTACK_ROW
		{
			public int HigherLayerInterfaceIndex;
			public int LowerLayerInterfaceIndex;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct MIB_IPINTERFACE_ROW
		{
			public ushort Family;
			public ulong InterfaceLuid;
			public uint InterfaceIndex;
			public uint MaxReassemblySize;
			public ulong InterfaceIdentifier;
			public uint MinRouterAdvertisementInterval;
			public uint MaxRouterAdvertisementInterval;
			public byte AdvertisingEnabled;
			public byte ForwardingEnabled;
			public byte WeakHostSend;
			public byte WeakHostReceive;
			public byte UseAutomaticMetric;
			public byte UseNeighborUnreachabilityDetection;
			public byte ManagedAddressConfigurationSupported;
			public byte OtherStatefulConfigurationSupported;
			public byte AdvertiseDefaultRoute;
			public RouterDiscoveryBehavior RouterDiscoveryBehavior;
			public uint DadTransmits;
			public uint BaseReachableTime;
			public uint RetransmitTime;
			public uint PathMtuDiscoveryTimeout;
			public LinkLocalAddressBehavior LinkLocalAddressBehavior;
			public uint LinkLocalAddressTimeout;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
			public int[] ZoneIndices;
			public uint SitePrefixLength;
			public uint Metric;
			public uint NlMtu;
			public byte Connected;
			public byte SupportsWakeUpPatterns;
			public byte SupportsNeighborDiscovery;
			public byte SupportsRouterDiscovery;
			public uint ReachableTime;
			public InterfaceOffloadRod TransmitOffload;
			public InterfaceOffloadRod ReceiveOffload;
			public byte DisableDefaultRoutes;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct MIB_UNICASTIPADDRESS_ROW
		{
			public SOCKADDR_INET Address;
			public ulong InterfaceLuid;
			public uint InterfaceIndex;
			public PrefixOrigin PrefixOrigin;
			public SuffixOrigin SuffixOrigin;
			public uint ValidLifetime;
			public uint PreferredLifetime;
			public byte OnLinkPrefixLength;
			public byte SkipAsSource;
			public DuplicateAddressDetectionState DadState;
			public uint ScopeId;
			public long CreationTimeStamp;
		}

		[DllImport("iphlpapi.dll")]
		public static extern Win32Error GetIfEntry2(ref MIB_IF_ROW2 row);

		[DllImport("iphlpapi.dll")]
		private static extern Win32Error GetIfTable2(out MibTablePtr table);

		[DllImport("iphlpapi.dll")]
		private static extern Win32Error GetIfStackTable(out MibTablePtr table);

		[DllImport("iphlpapi.dll")]
		private static extern Win32Error GetIpInterfaceTable(AddressFamily family, out MibTablePtr table);

		[DllImport("iphlpapi.dll", EntryPoint = "InitializeIpInterfaceEntry")]
		private static extern void InitializeIpInterfaceEntryNative(out MIB_IPINTERFACE_ROW row);

		[DllImport("iphlpapi.dll", EntryPoint = "GetIpInterfaceEntry")]
		private static extern Win32Error GetIpInterfaceEntryNative(ref MIB_IPINTERFACE_ROW row);

		[DllImport("iphlpapi.dll", EntryPoint = "SetIpInterfaceEntry")]
		private static extern Win32Error SetIpInterfaceEntryNative(ref MIB_IPINTERFACE_ROW row);

		[DllImport("iphlpapi.dll", EntryPoint = "GetUnicastIpAddressEntry")]
		private static extern Win32Error GetUnicastIpAddressEntryNative(ref MIB_UNICASTIPADDRESS_ROW row);

		[DllImport("iphlpapi.dll")]
		public static extern Win32Error NotifyIpInterfaceChange(AddressFamily family, IPInterface.IPInterfaceChangeCallback callback, IntPtr callerContext, [MarshalAs(UnmanagedType.U1)] bool initialNotification, out SafeMibNotificationHandle notificationHandle);

		[DllImport("iphlpapi.dll")]
		public static extern Win32Error NotifyUnicastIpAddressChange(AddressFamily family, UnicastIPAddress.UnicastIPAddressChangeCallback callback, IntPtr callerContext, [MarshalAs(UnmanagedType.U1)] bool initialNotification, out SafeMibNotificationHandle notificationHandle);

		[DllImport("iphlpapi.dll")]
		public static extern Win32Error CancelMibChangeNotify2(IntPtr notificationHandle);

		public static IEnumerable<MIB_IF_ROW2> EnumIfTable()
		{
			GetIfTable2(out var table).ThrowIfError();
			return ReadTable<MIB_IF_ROW2>(table, 8);
		}

		public static IEnumerable<MIB_IFSTACK_ROW> EnumIfStackTable()
		{
			GetIfStackTable(out var table).ThrowIfError();
			return ReadTable<MIB_IFSTACK_ROW>(table, 4);
		}

		public static IEnumerable<IPInterfaceRow> EnumIpInterfaceTable(AddressFamily family)
		{
			GetIpInterfaceTable(family, out var table).ThrowIfError();
			var rows = new List<IPInterfaceRow>();
			foreach (var row in ReadTable<MIB_IPINTERFACE_ROW>(table, 8))
			{
				rows.Add(ToManaged(row));
			}

			return rows;
		}

		public static void InitializeIpInterfaceEntry(out IPInterfaceRow row)
		{
			InitializeIpInterfaceEntryNative(out var native);
			row = ToManaged(native);
		}

		/// <summary>
		/// Reads the entry the row's family, LUID and index name into the row.
		/// </summary>
		public static Win32Error GetIpInterfaceEntry(IPInterfaceRow row)
		{
			var native = ToNative(row);
			var result = GetIpInterfaceEntryNative(ref native);
			if (result == Win32Error.ERROR_SUCCESS)
			{
				CopyTo(native, row);
			}

			return result;
		}

		public static Win32Error SetIpInterfaceEntry(IPInterfaceRow row)
		{
			var native = ToNative(row);
			return SetIpInterfaceEntryNative(ref native);
		}

		/// <summary>
		/// Reads the entry the row's address and interface name into the row.
		/// </summary>
		public static Win32Error GetUnicastIpAddressEntry(UnicastIPAddressRow row)
		{
			var native = new MIB_UNICASTIPADDRESS_ROW
			{
				InterfaceLuid = unchecked((ulong)row.InterfaceLuid),
				InterfaceIndex = (uint)row.InterfaceIndex.Index,
			};
			var endPoint = new System.Net.IPEndPoint(row.Address, 0).Serialize();
			var bytes = new byte[28];
			for (var i = 0; i < endPoint.Size && i < bytes.Length; i++)
			{
				bytes[i] = endPoint[i];
			}

			var handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
			try
			{
				native.Address = (SOCKADDR_INET)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(SOCKADDR_INET));
			}
			finally
			{
				handle.Free();
			}

			var result = GetUnicastIpAddressEntryNative(ref native);
			if (result == Win32Error.ERROR_SUCCESS)
			{
				CopyTo(native, row);
			}

			return result;
		}

		private static IEnumerable<T> ReadTable<T>(MibTablePtr table, int rowsOffset)
		{
			var rows = new List<T>();
			using (table)
			{
				var pointer = table.DangerousGetHandle();
				var count = Marshal.ReadInt32(pointer);
				var rowPointer = IntPtr.Add(pointer, rowsOffset);
				var rowSize = Marshal.SizeOf(typeof(T));
				for (var i = 0; i < count; i++)
				{
					rows.Add((T)Marshal.PtrToStructure(rowPointer, typeof(T)));
					rowPointer = IntPtr.Add(rowPointer, rowSize);
				}
			}

			return rows;
		}

		private static IPInterfaceRow ToManaged(MIB_IPINTERFACE_ROW native)
		{
			var row = new IPInterfaceRow();
			CopyTo(native, row);
			return row;
		}

		private static void CopyTo(MIB_IPINTERFACE_ROW native, IPInterfaceRow row)
		{
			row.Family = (AddressFamily)native.Family;
			row.InterfaceLuid = unchecked((long)native.InterfaceLuid);
			row.InterfaceIndex = new NetworkInterfaceIndex((int)native.InterfaceIndex);
			row.MaxReassemblySize = (int)native.MaxReassemblySize;
			row.InterfaceIdentifier = unchecked((long)native.InterfaceIdentifier);
			row.MinRouterAdvertisementInterval = TimeSpan.FromMilliseconds(native.MinRouterAdvertisementInterval);
			row.MaxRouterAdvertisementInterval = TimeSpan.FromMilliseconds(native.MaxRouterAdvertisementInterval);
			row.AdvertisingEnabled = native.AdvertisingEnabled != 0;
			row.ForwardingEnabled = native.ForwardingEnabled != 0;
			row.WeakHostSend = native.WeakHostSend != 0;
			row.WeakHostReceive = native.WeakHostReceive != 0;
			row.UseAutomaticMetric = native.UseAutomaticMetric != 0;
			row.UseNeighborUnreachabilityDetection = native.UseNeighborUnreachabilityDetection != 0;
			row.ManagedAddressConfigurationSupported = native.ManagedAddressConfigurationSupported != 0;
			row.OtherStatefulConfigurationSupported = native.OtherStatefulConfigurationSupported != 0;
			row.AdvertiseDefaultRoute = native.AdvertiseDefaultRoute != 0;
			row.RouterDiscoveryBehavior = native.RouterDiscoveryBehavior;
			row.DadTransmits = (int)native.DadTransmits;
			row.BaseReachableTime = TimeSpan.FromMilliseconds(native.BaseReachableTime);
			row.RetransmitTime = TimeSpan.FromMilliseconds(native.RetransmitTime);
			row.PathMtuDiscoveryTimeout = TimeSpan.FromMilliseconds(native.PathMtuDiscoveryTimeout);
			row.LinkLocalAddressBehavior = native.LinkLocalAddressBehavior;
			row.LinkLocalAddressTimeout = TimeSpan.FromMilliseconds(native.LinkLocalAddressTimeout);
			row.ZoneIndices = native.ZoneIndices ?? new int[16];
			row.SitePrefixLength = (int)native.SitePrefixLength;
			row.Metric = (int)native.Metric;
			row.NLMtu = (int)native.NlMtu;
			row.Connected = native.Connected != 0;
			row.SupportsWakeUpPatterns = native.SupportsWakeUpPatterns != 0;
			row.SupportsNeighborDiscovery = native.SupportsNeighborDiscovery != 0;
			row.SupportsRouterDiscovery = native.SupportsRouterDiscovery != 0;
			row.ReachableTime = TimeSpan.FromMilliseconds(native.ReachableTime);
			row.TransmitOffload = native.TransmitOffload;
			row.ReceiveOffload = native.ReceiveOffload;
			row.DisableDefaultRoutes = native.DisableDefaultRoutes != 0;
		}

		private static MIB_IPINTERFACE_ROW ToNative(IPInterfaceRow row)
		{
			var zones = new int[16];
			var i = 0;
			foreach (var zone in row.ZoneIndices)
			{
				if (i == zones.Length) break;
				zones[i++] = zone;
			}

			return new MIB_IPINTERFACE_ROW
			{
				Family = (ushort)row.Family,
				InterfaceLuid = unchecked((ulong)row.InterfaceLuid),
				InterfaceIndex = (uint)row.InterfaceIndex.Index,
				MaxReassemblySize = (uint)row.MaxReassemblySize,
				InterfaceIdentifier = unchecked((ulong)row.InterfaceIdentifier),
				MinRouterAdvertisementInterval = (uint)row.MinRouterAdvertisementInterval.TotalMilliseconds,
				MaxRouterAdvertisementInterval = (uint)row.MaxRouterAdvertisementInterval.TotalMilliseconds,
				AdvertisingEnabled = Flag(row.AdvertisingEnabled),
				ForwardingEnabled = Flag(row.ForwardingEnabled),
				WeakHostSend = Flag(row.WeakHostSend),
				WeakHostReceive = Flag(row.WeakHostReceive),
				UseAutomaticMetric = Flag(row.UseAutomaticMetric),
				UseNeighborUnreachabilityDetection = Flag(row.UseNeighborUnreachabilityDetection),
				ManagedAddressConfigurationSupported = Flag(row.ManagedAddressConfigurationSupported),
				OtherStatefulConfigurationSupported = Flag(row.OtherStatefulConfigurationSupported),
				AdvertiseDefaultRoute = Flag(row.AdvertiseDefaultRoute),
				RouterDiscoveryBehavior = row.RouterDiscoveryBehavior,
				DadTransmits = (uint)row.DadTransmits,
				BaseReachableTime = (uint)row.BaseReachableTime.TotalMilliseconds,
				RetransmitTime = (uint)row.RetransmitTime.TotalMilliseconds,
				PathMtuDiscoveryTimeout = (uint)row.PathMtuDiscoveryTimeout.TotalMilliseconds,
				LinkLocalAddressBehavior = row.LinkLocalAddressBehavior,
				LinkLocalAddressTimeout = (uint)row.LinkLocalAddressTimeout.TotalMilliseconds,
				ZoneIndices = zones,
				SitePrefixLength = (uint)row.SitePrefixLength,
				Metric = (uint)row.Metric,
				NlMtu = (uint)row.NLMtu,
				Connected = Flag(row.Connected),
				SupportsWakeUpPatterns = Flag(row.SupportsWakeUpPatterns),
				SupportsNeighborDiscovery = Flag(row.SupportsNeighborDiscovery),
				SupportsRouterDiscovery = Flag(row.SupportsRouterDiscovery),
				ReachableTime = (uint)row.ReachableTime.TotalMilliseconds,
				TransmitOffload = row.TransmitOffload,
				ReceiveOffload = row.ReceiveOffload,
				DisableDefaultRoutes = Flag(row.DisableDefaultRoutes),
			};
		}

		private static void CopyTo(MIB_UNICASTIPADDRESS_ROW native, UnicastIPAddressRow row)
		{
			row.Address = ToIPAddress(native.Address);
			row.InterfaceLuid = unchecked((long)native.InterfaceLuid);
			row.InterfaceIndex = new NetworkInterfaceIndex((int)native.InterfaceIndex);
			row.PrefixOrigin = native.PrefixOrigin;
			row.SuffixOrigin = native.SuffixOrigin;
			row.ValidLifetime = Lifetime(native.ValidLifetime);
			row.PreferredLifetime = Lifetime(native.PreferredLifetime);
			row.OnLinkPrefixLength = native.OnLinkPrefixLength;
			row.SkipAsSource = native.SkipAsSource != 0;
			row.DadState = native.DadState;
			row.ScopeId = new ScopeId(native.ScopeId);
			row.CreationTimeStamp = DateTimeOffset.FromFileTime(native.CreationTimeStamp);
		}

		private static System.Net.IPAddress ToIPAddress(SOCKADDR_INET address)
		{
			return address.si_family == (ushort)AddressFamily.InterNetworkV6
				? address.Ipv6.sin6_addr.ToIPAddress(address.Ipv6.sin6_scope_id)
				: address.Ipv4.sin_addr.ToIPAddress();
		}

		// 0xFFFFFFFF seconds stands for an infinite lifetime.
		private static TimeSpan Lifetime(uint seconds) => seconds == uint.MaxValue ? System.Threading.Timeout.InfiniteTimeSpan : TimeSpan.FromSeconds(seconds);

		private static byte Flag(bool value) => value ? (byte)1 : (byte)0;

		/// <summary>
		/// Hands the MIB_IPINTERFACE_ROW a notification callback receives to managed code as an IPInterfaceRow.
		/// </summary>
		internal sealed class IPInterfaceRowMarshaler : ICustomMarshaler
		{
			private static readonly IPInterfaceRowMarshaler Instance = new IPInterfaceRowMarshaler();

			public static ICustomMarshaler GetInstance(string cookie) => Instance;

			public object MarshalNativeToManaged(IntPtr pNativeData)
				=> pNativeData == IntPtr.Zero ? null : ToManaged((MIB_IPINTERFACE_ROW)Marshal.PtrToStructure(pNativeData, typeof(MIB_IPINTERFACE_ROW)));

			public IntPtr MarshalManagedToNative(object managedObj) => throw new NotSupportedException();

			public void CleanUpNativeData(IntPtr pNativeData)
			{
			}

			public void CleanUpManagedData(object managedObj)
			{
			}

			public int GetNativeDataSize() => Marshal.SizeOf(typeof(MIB_IPINTERFACE_ROW));
		}

		/// <summary>
		/// Hands the MIB_UNICASTIPADDRESS_ROW a notification callback receives to managed code as a UnicastIPAddressRow.
		/// </summary>
		internal sealed class UnicastIPAddressRowMarshaler : ICustomMarshaler
		{
			private static readonly UnicastIPAddressRowMarshaler Instance = new UnicastIPAddressRowMarshaler();

			public static ICustomMarshaler GetInstance(string cookie) => Instance;

			public object MarshalNativeToManaged(IntPtr pNativeData)
			{
				if (pNativeData == IntPtr.Zero) return null;

				var row = new UnicastIPAddressRow();
				CopyTo((MIB_UNICASTIPADDRESS_ROW)Marshal.PtrToStructure(pNativeData, typeof(MIB_UNICASTIPADDRESS_ROW)), row);
				return row;
			}

			public IntPtr MarshalManagedToNative(object managedObj) => throw new NotSupportedException();

			public void CleanUpNativeData(IntPtr pNativeData)
			{
			}

			public void CleanUpManagedData(object managedObj)
			{
			}

			public int GetNativeDataSize() => Marshal.SizeOf(typeof(MIB_UNICASTIPADDRESS_ROW));
		}

		#endregion
	}
}
