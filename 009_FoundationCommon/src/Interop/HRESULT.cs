using System;
using System.Runtime.InteropServices;

namespace Foundation.Common.Interop
{
	/// <summary>
	/// A COM result code (blittable, one int): negative values are failures.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public readonly struct HRESULT : IEquatable<HRESULT>
	{
		public static readonly HRESULT S_OK = new HRESULT(0);
		public static readonly HRESULT UCEERR_RENDERTHREADFAILURE = new HRESULT(unchecked((int)0x88980406));

		private readonly int mValue;

		public HRESULT(int value)
		{
			mValue = value;
		}

		public int Value => mValue;

		public int Code => mValue;

		public bool Succeeded => mValue >= 0;

		public bool Failed => mValue < 0;

		public Facility Facility => (Facility)((mValue >> 16) & 0x1FFF);

		public void ThrowIfFailed()
		{
			if (Failed)
			{
				Marshal.ThrowExceptionForHR(mValue);
			}
		}

		public static explicit operator int(HRESULT result) => result.mValue;

		public static explicit operator HRESULT(int value) => new HRESULT(value);

		public static bool operator ==(HRESULT left, HRESULT right) => left.mValue == right.mValue;

		public static bool operator !=(HRESULT left, HRESULT right) => left.mValue != right.mValue;

		public bool Equals(HRESULT other) => mValue == other.mValue;

		public override bool Equals(object obj) => obj is HRESULT other && Equals(other);

		public override int GetHashCode() => mValue;

		public override string ToString() => "0x" + mValue.ToString("X8", System.Globalization.CultureInfo.InvariantCulture);
	}
}
