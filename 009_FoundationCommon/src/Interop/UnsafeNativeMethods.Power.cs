using System;
using System.Runtime.InteropServices;

namespace Foundation.Common.Interop
{
	internal static partial class UnsafeNativeMethods
	{
		/// <summary>
		/// GUID_CONSOLE_DISPLAY_STATE: the display is off, on or dimmed.
		/// </summary>
		public static readonly Guid GUID_CONSOLE_DISPLAY_STATE = new Guid("6fe69556-704a-47a0-8f24-c28d936fda47");

		public enum PowerSettingDisplayState : byte
		{
			Off = 0,
			On = 1,
			Dimmed = 2,
		}

		public enum DEVICE_NOTIFY
		{
			DEVICE_NOTIFY_WINDOW_HANDLE = 0,
			DEVICE_NOTIFY_SERVICE_HANDLE = 1,
		}

		public enum ServiceControl
		{
			SERVICE_CONTROL_STOP = 0x01,
			SERVICE_CONTROL_PAUSE = 0x02,
			SERVICE_CONTROL_CONTINUE = 0x03,
			SERVICE_CONTROL_INTERROGATE = 0x04,
			SERVICE_CONTROL_SHUTDOWN = 0x05,
			SERVICE_CONTROL_PARAMCHANGE = 0x06,
			SERVICE_CONTROL_DEVICEEVENT = 0x0B,
			SERVICE_CONTROL_HARDWAREPROFILECHANGE = 0x0C,
			SERVICE_CONTROL_POWEREVENT = 0x0D,
			SERVICE_CONTROL_SESSIONCHANGE = 0x0E,
			SERVICE_CONTROL_PRESHUTDOWN = 0x0F,
		}

		public delegate int ServiceControlHandlerEx(ServiceControl control, uint eventType, IntPtr eventData, IntPtr eventContext);

		[StructLayout(LayoutKind.Sequential, Pack = 4)]
		public struct POWERBROADCAST_SETTING
		{
			public Guid PowerSetting;
			public uint DataLength;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
			public byte[] Data;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct BATTERY_REPORTING_SCALE
		{
			public uint Granularity;
			public uint Capacity;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct SYSTEM_POWER_CAPABILITIES
		{
			[MarshalAs(UnmanagedType.U1)] public bool PowerButtonPresent;
			[MarshalAs(UnmanagedType.U1)] public bool SleepButtonPresent;
			[MarshalAs(UnmanagedType.U1)] public bool LidPresent;
			[MarshalAs(UnmanagedType.U1)] public bool SystemS1;
			[MarshalAs(UnmanagedType.U1)] public bool SystemS2;
			[MarshalAs(UnmanagedType.U1)] public bool SystemS3;
			[MarshalAs(UnmanagedType.U1)] public bool SystemS4;
			[MarshalAs(UnmanagedType.U1)] public bool SystemS5;
			[MarshalAs(UnmanagedType.U1)] public bool HiberFilePresent;
			[MarshalAs(UnmanagedType.U1)] public bool FullWake;
			[MarshalAs(UnmanagedType.U1)] public bool VideoDimPresent;
			[MarshalAs(UnmanagedType.U1)] public bool ApmPresent;
			[MarshalAs(UnmanagedType.U1)] public bool UpsPresent;
			[MarshalAs(UnmanagedType.U1)] public bool ThermalControl;
			[MarshalAs(UnmanagedType.U1)] public bool ProcessorThrottle;
			public byte ProcessorMinThrottle;
			public byte ProcessorMaxThrottle;
			[MarshalAs(UnmanagedType.U1)] public bool FastSystemS4;
			[MarshalAs(UnmanagedType.U1)] public bool Hiberboot;
			[MarshalAs(UnmanagedType.U1)] public bool WakeAlarmPresent;
			[MarshalAs(UnmanagedType.U1)] public bool AoAc;
			[MarshalAs(UnmanagedType.U1)] public bool DiskSpinDown;
			public byte HiberFileType;
			[MarshalAs(UnmanagedType.U1)] public bool AoAcConnectivitySupported;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
			public byte[] Spare3;
			[MarshalAs(UnmanagedType.U1)] public bool SystemBatteriesPresent;
			[MarshalAs(UnmanagedType.U1)] public bool BatteriesAreShortTerm;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
			public BATTERY_REPORTING_SCALE[] BatteryScale;
			public int AcOnLineWake;
			public int SoftLidWake;
			public int RtcWake;
			public int MinDeviceWakeState;
			public int DefaultLowLatencyWake;
		}

		[DllImport("powrprof.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.U1)]
		public static extern bool GetPwrCapabilities(out SYSTEM_POWER_CAPABILITIES capabilities);

		[DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "RegisterServiceCtrlHandlerExW")]
		public static extern IntPtr RegisterServiceCtrlHandlerEx(string serviceName, ServiceControlHandlerEx handler, IntPtr context);

		[DllImport("user32.dll", SetLastError = true)]
		public static extern SafePowerSettingNotifyHandle RegisterPowerSettingNotification(IntPtr recipient, in Guid powerSettingGuid, DEVICE_NOTIFY flags);

		#region Processor

		public enum CPU_SET_INFORMATION_TYPE
		{
			CpuSetInformation = 0,
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct SYSTEM_CPU_SET_INFORMATION
		{
			public uint Size;
			public CPU_SET_INFORMATION_TYPE Type;
			public CPU_SET_UNION CpuSetUnion;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct CPU_SET_UNION
		{
			public CPU_SET CpuSet;
		}

		/// <summary>
		/// The CpuSet member of SYSTEM_CPU_SET_INFORMATION (24 bytes).
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct CPU_SET
		{
			public int Id;
			public ushort Group;
			public byte LogicalProcessorIndex;
			public byte CoreIndex;
			public byte LastLevelCacheIndex;
			public byte NumaNodeIndex;
			public byte EfficiencyClass;
			public CPU_SET_FLAGS AllFlagsStruct;
			public CPU_SET_SCHEDULING_CLASS CpuSetSchedulingClass;
			public ulong AllocationTag;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct CPU_SET_FLAGS
		{
			public byte AllFlagsStruct;
		}

		/// <summary>
		/// The union of the reserved DWORD and the scheduling class byte.
		/// </summary>
		[StructLayout(LayoutKind.Explicit, Size = 4)]
		public struct CPU_SET_SCHEDULING_CLASS
		{
			[FieldOffset(0)]
			public byte SchedulingClass;
		}

		[DllImport("kernel32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool GetSystemCpuSetInformation(IntPtr information, int bufferLength, out int returnedLength, IntPtr process, uint flags);

		#endregion
	}
}
