using System;
using System.Runtime.InteropServices;

namespace Foundation.Common.Interop
{
	/// <summary>
	/// The process snapshot declarations that ProcessExtensions calls.
	/// </summary>
	internal static partial class UnsafeNativeMethods
	{
		internal const uint TH32CS_SNAPPROCESS = 0x00000002;

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		internal struct PROCESSENTRY32
		{
			public uint dwSize;
			public uint cntUsage;
			public uint th32ProcessID;
			public IntPtr th32DefaultHeapID;
			public uint th32ModuleID;
			public uint cntThreads;
			public uint th32ParentProcessID;
			public int pcPriClassBase;
			public uint dwFlags;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
			public string szExeFile;

			public static PROCESSENTRY32 Create() => new PROCESSENTRY32 { dwSize = (uint)Marshal.SizeOf(typeof(PROCESSENTRY32)) };
		}

		[DllImport("kernel32.dll", SetLastError = true)]
		internal static extern SafeSnapshotHandle CreateToolhelp32Snapshot(uint flags, uint processId);

		[DllImport("kernel32.dll", EntryPoint = "Process32FirstW", SetLastError = true)]
		internal static extern bool Process32First(SafeSnapshotHandle snapshot, ref PROCESSENTRY32 entry);

		[DllImport("kernel32.dll", EntryPoint = "Process32NextW", SetLastError = true)]
		internal static extern bool Process32Next(SafeSnapshotHandle snapshot, ref PROCESSENTRY32 entry);
	}
}
