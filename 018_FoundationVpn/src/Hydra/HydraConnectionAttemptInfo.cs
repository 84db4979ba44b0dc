/*
 * Bundles what one Hydra connection attempt needs behind IVpnConnectionAttemptInfo: the Hydra
 * configuration, VPN options, connection properties and the network adapters to use. The
 * constructor null-checks each of these, and the class exposes them read-only alongside a fixed
 * protocol name and a unified service-discovery flag.
 */
using System.Collections.Generic;

using Foundation.Annotations;
using Foundation.Common.Data;
using Foundation.Common.Networking;
using Foundation.Vpn.Common;
using Foundation.Vpn.Hydra.Configuration;

namespace Foundation.Vpn.Hydra {
	internal sealed class HydraConnectionAttemptInfo : IVpnConnectionAttemptInfo {
		private readonly HydraConfiguration _configuration;
		private readonly VpnOptions _options;
		private readonly VpnConnectionProperties _properties;
		private readonly IReadOnlyCollection<NetworkAdapter> _adaptersToUse;

		public HydraConnectionAttemptInfo(HydraConfiguration configuration, VpnOptions options, VpnConnectionProperties properties, IReadOnlyCollection<NetworkAdapter> adaptersToUse) {
			Check.NotNull(configuration, "configuration");
			Check.NotNull(options, "options");
			Check.NotNull(properties, "properties");
			Check.NotNull(adaptersToUse, "adaptersToUse");

			_configuration = configuration;
			_options = options;
			_properties = properties;
			_adaptersToUse = adaptersToUse;
		}

		public HydraConfiguration HydraConfiguration {
			get { return _configuration; }
		}

		public VpnOptions Options {
			get { return _options; }
		}

		public string Protocol {
			get { return "hydra"; }
		}

		public VpnConnectionProperties Properties {
			get { return _properties; }
		}

		/// <summary>
		/// Builds new service-discovery content from the configuration on every read rather than
		/// caching one bag.
		/// </summary>
		public DynamicBag Configuration {
			get { return _configuration.CreateServiceDiscoveryContent(); }
		}

		/// <summary>
		/// Always reports unified service discovery for this protocol.
		/// </summary>
		public bool UnifiedSd {
			get { return true; }
		}

		public IReadOnlyCollection<NetworkAdapter> NetworkAdapters {
			get { return _adaptersToUse; }
		}
	}
}
