using System;
using System.Runtime.InteropServices;

namespace Foundation.Common.Interop
{
	/// <summary>
	/// P/Invoke declarations of the Windows calls the foundation makes (026 holds the routing and WLAN-attribute part).
	/// </summary>
	internal static partial class UnsafeNativeMethods
	{
		[DllImport("dnsapi.dll", EntryPoint = "DnsFlushResolverCache", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool DnsFlushResolverCache();
	}
}
