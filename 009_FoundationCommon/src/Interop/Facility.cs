namespace Foundation.Common.Interop
{
	/// <summary>
	/// The facility field (bits 16-28) of an HRESULT.
	/// </summary>
	public enum Facility
	{
		Null = 0,
		Rpc = 1,
		Dispatch = 2,
		Storage = 3,
		Itf = 4,
		Win32 = 7,
		Windows = 8,
		Security = 9,
		Control = 10,
		Internet = 12,
		Setupapi = 15,
		Http = 25,
	}
}
