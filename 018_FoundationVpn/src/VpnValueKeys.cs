namespace Foundation.Vpn
{
	/// <summary>
	/// Keys of the values the VPN services share through the value provider catalog.
	/// </summary>
	public static class KnownValues
	{
		public const string BackendMode = VpnValueProviderKeys.VpnBackendModeState;
		public const string VpnLocation = VpnValueProviderKeys.VirtualLocation;
		public const string KillSwitchEnabled = "KillSwitchEnabled";
		public const string NetworkInterfaceName = CommandCatalog.Vpn.VpnProtocol;
	}

	public static class CommandCatalog
	{
		public static class Vpn
		{
			public const string Location = VpnValueProviderKeys.VirtualLocation;
			public const string VpnProtocol = VpnValueProviderKeys.Protocol;
		}
	}

	public static class VpnConstants
	{
		public static class VpnValueKeys
		{
			/// <summary>
			/// Whether the last connect command started a session.
			/// </summary>
			public const string Success = "ConnectSucceeded";
		}
	}

	public static class ValueKeys
	{
		public static class VpnState
		{
			public const string IsTrafficDiverted = "IsTrafficDiverted";
		}
	}
}

namespace Foundation.Vpn
{
	/// <summary>
	/// Quirk sections and keys the VPN options read.
	/// </summary>
	internal static class QuirkFeatures
	{
		public const string LogVpn = "vpn";
		public const string LogVpnPreventIPv6LeaksOverride = "preventipv6leaks";
	}

	internal static class VpnPlatformOptionsProviderQuirks
	{
		public const string UseNetFilterSdk = "usenetfiltersdk";
	}
}
