using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Foundation.Common.Interop
{
	/// <summary>
	/// The declarations that GeoLocation, HttpHeaderUtility and the Threading classes call.
	/// </summary>
	internal static partial class UnsafeNativeMethods
	{
		internal const int GEOID_NOT_AVAILABLE = -1;

		internal enum SYSGEOCLASS
		{
			GEOCLASS_NATION = 16,
		}

		internal enum SYSGEOTYPE
		{
			GEO_ISO2 = 4,
			GEO_ISO3 = 5,
			GEO_RFC1766 = 6,
		}

		[Flags]
		internal enum EXECUTION_STATE : uint
		{
			ES_SYSTEM_REQUIRED = 0x00000001,
			ES_AWAYMODE_REQUIRED = 0x00000040,
			ES_CONTINUOUS = 0x80000000,
		}

		[DllImport("kernel32.dll")]
		internal static extern int GetUserGeoID(SYSGEOCLASS geoClass);

		[DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		internal static extern int GetGeoInfo(int location, SYSGEOTYPE geoType, StringBuilder geoData, int geoDataCount, int langId);

		[DllImport("kernel32.dll", EntryPoint = "GetUserDefaultLangID")]
		internal static extern ushort GetUserDefaultLcid();

		internal static int HRESULT_FROM_WIN32(int error) => new Win32Error(error).ToHRESULT().Code;

		[DllImport("kernel32.dll", SetLastError = true)]
		internal static extern EXECUTION_STATE SetThreadExecutionState(EXECUTION_STATE flags);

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
