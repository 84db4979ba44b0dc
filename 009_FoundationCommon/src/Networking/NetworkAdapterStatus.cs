namespace Foundation.Common.Networking
{
	/// <summary>
	/// The state of a network adapter as the program reads it (from WMI and from the VPN engine).
	/// </summary>
	public enum NetworkAdapterStatus
	{
		None = 0,
		Unknown,
		Invalid,
		NotPresent,
		Disabled,
		HardwareDisabled,
		Busy,
		Ready,
		Connecting,
		Connected,
		ConnectedNoInternet,
		Disconnected,
		ConnectionLost,
		Unavailable,
		Failure,
		UnknownFailure,
		PermissionDenied,
		UnknownCertificate,
	}
}
