using System;

namespace Foundation.Common.Networking
{
	/// <summary>
	/// MIB_NOTIFICATION_TYPE: what an IP Helper change notification reports.
	/// </summary>
	public enum MibNotificationType
	{
		Parameter = 0,
		Add = 1,
		Delete = 2,
		Initial = 3,
	}

	/// <summary>
	/// NL_ROUTER_DISCOVERY_BEHAVIOR.
	/// </summary>
	public enum RouterDiscoveryBehavior
	{
		Disabled = 0,
		Enabled = 1,
		Dhcp = 2,
		Unchanged = -1,
	}

	/// <summary>
	/// NL_LINK_LOCAL_ADDRESS_BEHAVIOR.
	/// </summary>
	public enum LinkLocalAddressBehavior
	{
		AlwaysOff = 0,
		Delayed = 1,
		AlwaysOn = 2,
		Unchanged = -1,
	}

	/// <summary>
	/// NL_INTERFACE_OFFLOAD_ROD: the offload capabilities of an interface (one byte of bits).
	/// </summary>
	[Flags]
	public enum InterfaceOffloadRod : byte
	{
		None = 0,
		NlChecksumSupported = 0x01,
		NlOptionsSupported = 0x02,
		TlDatagramChecksumSupported = 0x04,
		TlStreamChecksumSupported = 0x08,
		TlStreamOptionsSupported = 0x10,
		FastPathCompatible = 0x20,
		TlLargeSendOffloadSupported = 0x40,
		TlGiantSendOffloadSupported = 0x80,
	}

	/// <summary>
	/// SCOPE_LEVEL of an IPv6 scope id (its top four bits).
	/// </summary>
	public enum ScopeLevel
	{
		Interface = 1,
		Link = 2,
		Subnet = 3,
		Admin = 4,
		Site = 5,
		Organization = 8,
		Global = 14,
	}
}
