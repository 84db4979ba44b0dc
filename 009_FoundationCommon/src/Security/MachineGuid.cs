using System;
using Microsoft.Win32;

namespace Foundation.Common.Security
{
	/// <summary>
	/// The GUID Windows gives this installation (HKLM\SOFTWARE\Microsoft\Cryptography\MachineGuid),
	/// read once; <see cref="Guid.Empty" /> where it cannot be read.
	/// </summary>
	public static class MachineGuid
	{
		private static readonly Lazy<Guid> _value = new Lazy<Guid>(Read);

		public static Guid Value => _value.Value;

		private static Guid Read()
		{
			try
			{
				using (var baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32))
				using (var key = baseKey.OpenSubKey(@"SOFTWARE\Microsoft\Cryptography"))
					return Guid.TryParse(key?.GetValue("MachineGuid") as string, out var guid) ? guid : Guid.Empty;
			}
			catch (Exception)
			{
				return Guid.Empty;
			}
		}
	}
}
