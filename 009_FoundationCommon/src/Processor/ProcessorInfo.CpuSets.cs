using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Foundation.Common.Interop;

namespace Foundation.Common.Processor;

public static partial class ProcessorInfo
{
	/// <summary>
	/// Reads the system's CPU set records; each record states its own size, so the walk steps by it.
	/// </summary>
	private static IEnumerable<UnsafeNativeMethods.SYSTEM_CPU_SET_INFORMATION> GetSystemCpuSets()
	{
		var records = new List<UnsafeNativeMethods.SYSTEM_CPU_SET_INFORMATION>();
		UnsafeNativeMethods.GetSystemCpuSetInformation(IntPtr.Zero, 0, out var length, IntPtr.Zero, 0);
		if (length <= 0)
		{
			return records;
		}

		var buffer = Marshal.AllocHGlobal(length);
		try
		{
			if (!UnsafeNativeMethods.GetSystemCpuSetInformation(buffer, length, out length, IntPtr.Zero, 0))
			{
				throw new Win32ErrorException(Marshal.GetLastWin32Error());
			}

			for (var offset = 0; offset < length;)
			{
				var record = (UnsafeNativeMethods.SYSTEM_CPU_SET_INFORMATION)Marshal.PtrToStructure(IntPtr.Add(buffer, offset), typeof(UnsafeNativeMethods.SYSTEM_CPU_SET_INFORMATION));
				if (record.Size == 0) break;
				records.Add(record);
				offset += (int)record.Size;
			}
		}
		finally
		{
			Marshal.FreeHGlobal(buffer);
		}

		return records;
	}
}
