using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Foundation.Common.Interop
{
	/// <summary>
	/// The declarations that HttpHeaderUtility and the Threading classes call.
	/// </summary>
	internal static partial class UnsafeNativeMethods
	{
		[Flags]
		internal enum EXECUTION_STATE : uint
		{
			ES_SYSTEM_REQUIRED = 0x00000001,
			ES_AWAYMODE_REQUIRED = 0x00000040,
			ES_CONTINUOUS = 0x80000000,
		}

		[DllImport("kernel32.dll", SetLastError = true)]
		internal static extern EXECUTION_STATE SetThreadExecutionState(EXECUTION_STATE flags);

		[DllImport("kernel32.dll")]
		internal static extern IntPtr GetCurrentThread();

		[DllImport("kernel32.dll")]
		internal static extern int GetCurrentThreadId();

		[DllImport("kernel32.dll", SetLastError = true)]
		internal static extern UIntPtr SetThreadAffinityMask(IntPtr thread, UIntPtr affinityMask);

		[DllImport("urlmon.dll", CharSet = CharSet.Ansi, ExactSpelling = true)]
		private static extern int ObtainUserAgentString(int option, StringBuilder userAgent, ref int size);

		/// <summary>
		/// The user agent that the system's HTTP stack sends.
		/// </summary>
		internal static string ObtainUserAgentString()
		{
			const int E_OUTOFMEMORY = unchecked((int)0x8007000E);

			int size = 256;
			var userAgent = new StringBuilder(size);
			int hr = ObtainUserAgentString(0, userAgent, ref size);
			if (hr == E_OUTOFMEMORY)
			{
				userAgent = new StringBuilder(size);
				hr = ObtainUserAgentString(0, userAgent, ref size);
			}
			Marshal.ThrowExceptionForHR(hr);
			return userAgent.ToString();
		}
	}
}
