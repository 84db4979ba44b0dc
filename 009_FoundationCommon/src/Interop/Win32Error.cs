using System;
using System.Runtime.InteropServices;

namespace Foundation.Common.Interop
{
	/// <summary>
	/// A Win32 error code as the native calls return it (blittable, one int).
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public readonly struct Win32Error : IEquatable<Win32Error>
	{
		public static readonly Win32Error ERROR_SUCCESS = new Win32Error(0);
		public static readonly Win32Error ERROR_FILE_NOT_FOUND = new Win32Error(2);
		public static readonly Win32Error ERROR_INVALID_PARAMETER = new Win32Error(87);
		public static readonly Win32Error ERROR_INSUFFICIENT_BUFFER = new Win32Error(122);
		public static readonly Win32Error ERROR_SERVICE_NOT_ACTIVE = new Win32Error(1062);
		public static readonly Win32Error ERROR_NOT_FOUND = new Win32Error(1168);
		public static readonly Win32Error ERROR_INVALID_STATE = new Win32Error(5023);

		private readonly int mValue;

		public Win32Error(int value)
		{
			mValue = value;
		}

		public int Value => mValue;

		public static Win32Error GetLastError() => new Win32Error(Marshal.GetLastWin32Error());

		/// <summary>
		/// HRESULT_FROM_WIN32: zero stays zero, other codes go to FACILITY_WIN32 with the failure bit.
		/// </summary>
		public HRESULT ToHRESULT() => new HRESULT(mValue <= 0 ? mValue : unchecked((int)(((uint)mValue & 0x0000FFFF) | ((uint)Facility.Win32 << 16) | 0x80000000)));

		public static explicit operator int(Win32Error error) => error.mValue;

		public static explicit operator Win32Error(int value) => new Win32Error(value);

		public static bool operator ==(Win32Error left, Win32Error right) => left.mValue == right.mValue;

		public static bool operator !=(Win32Error left, Win32Error right) => left.mValue != right.mValue;

		public bool Equals(Win32Error other) => mValue == other.mValue;

		public override bool Equals(object obj) => obj is Win32Error other && Equals(other);

		public override int GetHashCode() => mValue;

		public override string ToString() => mValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
	}
}
