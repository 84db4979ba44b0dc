using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace Foundation.Common.Runtime
{
	/// <summary>
	/// Facts about the running operating system.
	/// </summary>
	public static class OsVersion
	{
		private static readonly Lazy<bool> _isWindowsServer = new Lazy<bool>(ReadIsWindowsServer);

		public static bool IsWindowsServer => _isWindowsServer.Value;

		public static OsArchitecture Architecture
		{
			get
			{
				switch (RuntimeInformation.OSArchitecture)
				{
					case System.Runtime.InteropServices.Architecture.X86: return OsArchitecture.X86;
					case System.Runtime.InteropServices.Architecture.X64: return OsArchitecture.AMD64;
					case System.Runtime.InteropServices.Architecture.Arm: return OsArchitecture.ARM;
					case System.Runtime.InteropServices.Architecture.Arm64: return OsArchitecture.ARM64;
					default: return OsArchitecture.Unknown;
				}
			}
		}

		private static bool ReadIsWindowsServer()
		{
			try
			{
				using (var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion"))
					return string.Equals(key?.GetValue("InstallationType") as string, "Server", StringComparison.OrdinalIgnoreCase);
			}
			catch (Exception)
			{
				return false;
			}
		}
	}
}
