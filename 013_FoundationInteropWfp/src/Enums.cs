namespace Foundation.Interop.Wfp
{
	/// <summary>
	/// What a filter does with the traffic it matches.
	/// </summary>
	public enum FilterAction
	{
		Block,
		Permit
	}

	/// <summary>
	/// How a field is compared with a value; the numbers are those of the native FWP_MATCH_TYPE.
	/// </summary>
	public enum MatchType
	{
		Equal = 0,
		AllFlags = 6,
		AnyFlag = 7,
		NoFlags = 8,
		NotEqual = 10
	}

	/// <summary>
	/// The filtering layers filters are added to (the application layer enforcement points).
	/// </summary>
	public enum Layer
	{
		AleAuthConnectV4,
		AleAuthConnectV6,
		AleAuthRecvAcceptV4,
		AleAuthRecvAcceptV6
	}

	/// <summary>
	/// Bits of the FWPM_CONDITION_FLAGS field.
	/// </summary>
	[System.Flags]
	public enum ConditionFlag : uint
	{
		IsLoopback = 0x00000001
	}
}
