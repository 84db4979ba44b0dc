using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32.SafeHandles;

namespace Foundation.Common.Interop
{
	/// <summary>
	/// The declarations that the registry watch, Restart Manager, MSI, clipboard, geo, tray-icon and
	/// process-counter helpers of Foundation.Common call.
	/// </summary>
	internal static partial class UnsafeNativeMethods
	{
		public static readonly IntPtr HKEY_CLASSES_ROOT = new IntPtr(unchecked((int)0x80000000));
		public static readonly IntPtr HKEY_CURRENT_USER = new IntPtr(unchecked((int)0x80000001));
		public static readonly IntPtr HKEY_LOCAL_MACHINE = new IntPtr(unchecked((int)0x80000002));
		public static readonly IntPtr HKEY_USERS = new IntPtr(unchecked((int)0x80000003));
		public static readonly IntPtr HKEY_CURRENT_CONFIG = new IntPtr(unchecked((int)0x80000005));

		public const int GEOID_NOT_AVAILABLE = -1;

		public static int HRESULT_FROM_WIN32(int error) => error <= 0 ? error : (int)(((uint)error & 0x0000FFFF) | (7u << 16) | 0x80000000);

		// Restart Manager

		[StructLayout(LayoutKind.Sequential)]
		public struct RM_UNIQUE_PROCESS
		{
			public int ProcessId;
			public System.Runtime.InteropServices.ComTypes.FILETIME ProcessStartTime;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public struct RestartManagerProcessInfo
		{
			public RM_UNIQUE_PROCESS Process;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)] public string strAppName;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)] public string strServiceShortName;
			public int ApplicationType;
			public uint AppStatus;
			public uint TSSessionId;
			[MarshalAs(UnmanagedType.Bool)] public bool bRestartable;
		}

		[DllImport("rstrtmgr.dll", CharSet = CharSet.Unicode)]
		public static extern int RmStartSession(out uint pSessionHandle, int dwSessionFlags, string strSessionKey);

		[DllImport("rstrtmgr.dll")]
		public static extern int RmEndSession(uint pSessionHandle);

		[DllImport("rstrtmgr.dll", CharSet = CharSet.Unicode)]
		public static extern int RmRegisterResources(uint pSessionHandle, uint nFiles, string[] rgsFilenames, uint nApplications, [In] RM_UNIQUE_PROCESS[] rgApplications, uint nServices, string[] rgsServiceNames);

		[DllImport("rstrtmgr.dll")]
		public static extern int RmGetList(uint dwSessionHandle, out uint pnProcInfoNeeded, ref uint pnProcInfo, [In, Out] RestartManagerProcessInfo[] rgAffectedApps, out uint lpdwRebootReasons);

		// MSI

		[DllImport("msi.dll", CharSet = CharSet.Unicode)]
		public static extern int MsiGetProductInfo(string product, string property, [Out] StringBuilder valueBuf, ref int len);

		// Clipboard and global memory

		public enum GetClipboardFormat : uint
		{
			CF_TEXT = 1,
			CF_UNICODETEXT = 13
		}

		[DllImport("user32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool OpenClipboard(IntPtr hWndNewOwner);

		[DllImport("user32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool CloseClipboard();

		[DllImport("user32.dll", SetLastError = true)]
		public static extern IntPtr GetClipboardData(uint uFormat);

		[DllImport("kernel32.dll", SetLastError = true)]
		public static extern IntPtr GlobalLock(IntPtr hMem);

		[DllImport("kernel32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool GlobalUnlock(IntPtr hMem);

		[DllImport("kernel32.dll", SetLastError = true)]
		public static extern int GlobalSize(IntPtr hMem);

		// Geo

		public enum SYSGEOTYPE
		{
			GEO_NATION = 1,
			GEO_LATITUDE = 2,
			GEO_LONGITUDE = 3,
			GEO_ISO2 = 4,
			GEO_ISO3 = 5,
			GEO_RFC1766 = 6,
			GEO_LCID = 7,
			GEO_FRIENDLYNAME = 8,
			GEO_OFFICIALNAME = 9
		}

		public enum SYSGEOCLASS
		{
			GEOCLASS_NATION = 16,
			GEOCLASS_REGION = 14
		}

		[DllImport("kernel32.dll")]
		public static extern int GetUserGeoID(SYSGEOCLASS geoClass);

		[DllImport("kernel32.dll", EntryPoint = "GetUserDefaultLCID")]
		public static extern ushort GetUserDefaultLcid();

		[DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern int GetGeoInfo(int location, SYSGEOTYPE geoType, StringBuilder lpGeoData, int cchData, ushort langId);

		// Tray icon balloon

		public enum NotifyCommand
		{
			NIM_ADD = 0,
			NIM_MODIFY = 1,
			NIM_DELETE = 2
		}

		[Flags]
		public enum NotifyFlags
		{
			NIF_MESSAGE = 0x01,
			NIF_ICON = 0x02,
			NIF_TIP = 0x04,
			NIF_INFO = 0x10
		}

		[Flags]
		public enum NotifyInfoFlags
		{
			NIIF_NONE = 0x00,
			NIIF_INFO = 0x01,
			NIIF_WARNING = 0x02,
			NIIF_ERROR = 0x03,
			NIIF_USER = 0x04,
			NIIF_LARGE_ICON = 0x20
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public class NOTIFYICONDATA
		{
			public int cbSize = Marshal.SizeOf(typeof(NOTIFYICONDATA));
			public IntPtr hWnd;
			public int uID;
			public NotifyFlags uFlags;
			public int uCallbackMessage;
			public IntPtr hIcon;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)] public string szTip;
			public int dwState;
			public int dwStateMask;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)] public string szInfo;
			public int uTimeoutOrVersion;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)] public string szInfoTitle;
			public NotifyInfoFlags dwInfoFlags;
			public Guid guidItem;
			public IntPtr hBalloonIcon;
		}

		[DllImport("shell32.dll", CharSet = CharSet.Unicode)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool Shell_NotifyIcon(NotifyCommand dwMessage, [In] NOTIFYICONDATA lpData);

		// Process counters

		[StructLayout(LayoutKind.Sequential)]
		public struct PROCESS_MEMORY_COUNTERS_EX
		{
			public uint cb;
			public uint PageFaultCount;
			public UIntPtr PeakWorkingSetSize;
			public UIntPtr WorkingSetSize;
			public UIntPtr QuotaPeakPagedPoolUsage;
			public UIntPtr QuotaPagedPoolUsage;
			public UIntPtr QuotaPeakNonPagedPoolUsage;
			public UIntPtr QuotaNonPagedPoolUsage;
			public UIntPtr PagefileUsage;
			public UIntPtr PeakPagefileUsage;
			public UIntPtr PrivateUsage;
		}

		[DllImport("psapi.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool GetProcessMemoryInfo(SafeWaitHandle process, out PROCESS_MEMORY_COUNTERS_EX counters, uint size);

		[DllImport("kernel32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool GetProcessTimes(SafeWaitHandle process, out long creationTime, out long exitTime, out long kernelTime, out long userTime);
	}
}
