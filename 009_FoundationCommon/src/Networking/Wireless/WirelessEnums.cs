using System;

namespace Foundation.Common.Networking.Wireless
{
	/// <summary>DOT11_BSS_TYPE.</summary>
	public enum Dot11BssType
	{
		Infrastructure = 1,
		Independent = 2,
		Any = 3,
	}

	/// <summary>DOT11_RADIO_STATE.</summary>
	public enum Dot11RadioState
	{
		Unknown = 0,
		On = 1,
		Off = 2,
	}

	/// <summary>DOT11_OPERATION_MODE_* flags.</summary>
	[Flags]
	public enum Dot11OperationMode : uint
	{
		Unknown = 0,
		Station = 0x00000001,
		AccessPoint = 0x00000002,
		ExtensibleStation = 0x00000004,
		ExtensibleAccessPoint = 0x00000008,
		WfdDevice = 0x00000010,
		WfdGroupOwner = 0x00000020,
		WfdClient = 0x00000040,
		Manufacturing = 0x40000000,
		NetworkMonitor = 0x80000000,
	}

	/// <summary>WLAN_HOSTED_NETWORK_STATE.</summary>
	public enum HostedNetworkState
	{
		Unavailable = 0,
		Idle = 1,
		Active = 2,
	}

	/// <summary>WLAN_HOSTED_NETWORK_REASON.</summary>
	public enum HostedNetworkReason
	{
		Success = 0,
		Unspecified,
		BadParameters,
		ServiceShuttingDown,
		InsufficientResources,
		ElevationRequired,
		ReadOnly,
		PersistenceFailed,
		CryptError,
		Impersonation,
		StopBeforeStart,
		InterfaceAvailable,
		InterfaceUnavailable,
		MiniportStopped,
		MiniportStarted,
		IncompatibleConnectionStarted,
		IncompatibleConnectionStopped,
		UserAction,
		ClientAbort,
		ApStartFailed,
		PeerArrived,
		PeerDeparted,
		PeerTimeout,
		GpDenied,
		ServiceUnavailable,
		DeviceChange,
		PropertiesChange,
		VirtualStationBlockingUse,
		ServiceAvailableOnVirtualStation,
	}

	/// <summary>WLAN_HOSTED_NETWORK_PEER_AUTH_STATE.</summary>
	public enum HostedNetworkPeerAuthState
	{
		Invalid = 0,
		Authenticated = 1,
	}

	/// <summary>WLAN_ADHOC_NETWORK_STATE.</summary>
	public enum WlanAdhocNetworkState
	{
		Formed = 0,
		Connected = 1,
	}

	/// <summary>WLAN_POWER_SETTING.</summary>
	public enum WlanPowerSetting
	{
		NoSaving = 0,
		LowSaving,
		MediumSaving,
		MaximumSaving,
		Invalid,
	}

	/// <summary>WLAN_CONNECTION_MODE.</summary>
	public enum WlanConnectionMode
	{
		Profile = 0,
		TemporaryProfile,
		DiscoverySecure,
		DiscoveryUnsecure,
		Auto,
		Invalid,
	}

	/// <summary>WLAN_CONNECTION_NOTIFICATION_* flags.</summary>
	[Flags]
	public enum WlanConnectionNotificationDataFlags
	{
		None = 0,
		AdhocNetworkFormed = 0x1,
		ConsoleUserProfile = 0x4,
	}

	/// <summary>ONEX_EAP_METHOD_BACKEND_SUPPORT.</summary>
	public enum OneXEapMethodBackendSupport
	{
		Unknown = 0,
		Supported,
		Unsupported,
	}

	/// <summary>ONEX_AUTH_IDENTITY.</summary>
	public enum OneXAuthenticationIdentity
	{
		None = 0,
		Machine,
		User,
		ExplicitUser,
		Guest,
		Invalid,
	}

	/// <summary>The quarantine state of a 802.1X session (ISOLATION_STATE).</summary>
	public enum IsolationState
	{
		Unknown = 0,
		NotRestricted = 1,
		InProbation = 2,
		RestrictedAccess = 3,
	}

	/// <summary>The 802.1X supplicant mode of a profile.</summary>
	public enum OneXSupplicantMode
	{
		InhibitTransmission = 0,
		IncludeLearning = 1,
		Compliant = 2,
	}

	/// <summary>The 802.1X authentication mode of a profile.</summary>
	public enum OneXAuthenticationMode
	{
		MachineOrUser = 0,
		Machine = 1,
		User = 2,
		Guest = 3,
	}

	/// <summary>ONEX_AUTH_STATUS.</summary>
	public enum OneXAuthenticationStatus
	{
		NotStarted = 0,
		InProgress,
		NoAuthenticatorFound,
		Success,
		Failure,
		Invalid,
	}

	/// <summary>ONEX_REASON_CODE.</summary>
	public enum OneXReasonCode
	{
		Success = 0,
		Start = 0x50000,
		UnknownFailure = Start + 1,
		NoNetwork,
		AlreadyStarted,
		BadParameter,
		NotFound,
		Internal,
		NoUsername,
		NoPassword,
		NoCertificate,
		ProfileNotAllowed,
	}

	/// <summary>Code-analysis categories that <see cref="IgnoreCodeAnalysisAttribute"/> names.</summary>
	public enum SuppressMessageTarget
	{
		Design,
		Style,
		Performance,
		Reliability,
		Security,
		Usage,
	}

	/// <summary>
	/// Marks a code-analysis rule as deliberately not followed; only analyzers read it.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public sealed class IgnoreCodeAnalysisAttribute : Attribute
	{
		public IgnoreCodeAnalysisAttribute(SuppressMessageTarget target, string checkId)
		{
			Target = target;
			CheckId = checkId;
		}

		public SuppressMessageTarget Target { get; }

		public string CheckId { get; }

		public string Justification { get; set; }
	}
}
