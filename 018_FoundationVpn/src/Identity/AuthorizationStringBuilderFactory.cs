using System.Linq;
using System.Net.NetworkInformation;
using Foundation.Annotations;
using Foundation.Common.Networking;
using Foundation.Networking;
using Foundation.Vpn.Networking;
using Foundation.Sdk;
using Foundation.Vpn.Sdk;

namespace Foundation.Vpn.Identity
{
	/// <summary>
	/// Builds the authorization data for one connection attempt; each call returns a new builder
	/// holding that attempt's options and properties.
	/// </summary>
	internal sealed class AuthorizationStringBuilderFactory : IAuthorizationStringBuilderFactory
	{
		private readonly IProductInstance _product;
		private readonly INetworkInterfaceCatalog _networkInterfaceCatalog;
		private readonly IPrimaryNetworkInformation _primaryNetworkInformation;

		public AuthorizationStringBuilderFactory(IProductInstance product, INetworkInterfaceCatalog networkInterfaceCatalog, IPrimaryNetworkInformation primaryNetworkInformation)
		{
			Check.NotNull(product, nameof(product));
			Check.NotNull(networkInterfaceCatalog, nameof(networkInterfaceCatalog));
			Check.NotNull(primaryNetworkInformation, nameof(primaryNetworkInformation));

			_product = product;
			_networkInterfaceCatalog = networkInterfaceCatalog;
			_primaryNetworkInformation = primaryNetworkInformation;
		}

		public IAuthorizationStringBuilder Create(VpnOptions options, VpnConnectionProperties properties)
		{
			var builder = new AuthorizationStringBuilder(_product.DeviceHash.Value, _product.Version);

			builder
				.RequestedCountry(options.VirtualLocation.Code)
				.DeriveAppName(_product.AlternativeCanonicalNames.Prepend(((IStaticProductInfo)_product).PrimaryCanonicalName))
				.ConnectionAttemptId(properties.ConnectionAttemptId)
				.Network(GetNetworkType())
				.NetworkName(_primaryNetworkInformation.Name)
				.Channel(GetChannel())
				.Reason(properties.Reason);

			return builder;
		}

		private int GetChannel()
		{
			// Any channel that is blank, not a whole number or negative is sent as 0, so a bad
			// channel value never stops a connection; "12" gives 12, "-3" or "abc" give 0.
			if (string.IsNullOrWhiteSpace(_product.Channel.Value)) return 0;
			if (!int.TryParse(_product.Channel.Value, out int channel) || channel < 0) return 0;

			return channel;
		}

		private NetworkType GetNetworkType()
		{
			// With no primary interface, or one of an unlisted type such as loopback or tunnel,
			// the network type is sent as Invalid.
			if (!_networkInterfaceCatalog.TryGetCurrentPrimaryNetworkInterface(out NetworkInterface nic)) return NetworkType.Invalid;

			switch (nic.NetworkInterfaceType)
			{
				case NetworkInterfaceType.Ethernet:
					return NetworkType.Lan;
				case NetworkInterfaceType.Wireless80211:
					return NetworkType.Wireless;
				case NetworkInterfaceType.Wman:
				case NetworkInterfaceType.Wwanpp:
				case NetworkInterfaceType.Wwanpp2:
					return NetworkType.Cellular;
				default:
					return NetworkType.Invalid;
			}
		}
	}
}
