using System;
using System.Collections.Generic;
using System.Configuration;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.ServiceDiscovery;
using Foundation.UnifiedApi;
using Foundation.Vpn.Api;
using Foundation.Vpn.Hydra.Configuration;
using Newtonsoft.Json.Linq;

namespace Foundation.Vpn.Hydra
{
	/// <summary>
	/// Takes the server of the location from the engine's service discovery, asked from the backend
	/// API (setting ApiBaseAddress), which is also the address it is downloaded from otherwise.
	/// </summary>
	internal sealed class HydraConfigurationFactory : IHydraConfigurationFactory
	{
		private readonly SdManager mSdManager;

		public HydraConfigurationFactory(IApiClient apiClient)
			: this(new SdManager((UnifiedApiClient)apiClient, new Uri(ConfigurationManager.AppSettings["ApiBaseAddress"]), new List<Uri>()))
		{
		}

		internal HydraConfigurationFactory(SdManager sdManager)
		{
			mSdManager = Check.NotNull(sdManager, nameof(sdManager));
		}

		public async Task<HydraConfiguration> Create(VpnLocation virtualLocation, CancellationToken cancellationToken)
		{
			Check.NotNull(virtualLocation, nameof(virtualLocation));

			DiscoveryProfile sd = await mSdManager.Update(virtualLocation.Code).ConfigureAwait(false);
			cancellationToken.ThrowIfCancellationRequested();

			// No entry for the location leaves the server unset, which Validate refuses.
			JObject countrySd = null;
			sd?.HydraSDByCountry.TryGetValue(virtualLocation.Code, out countrySd);
			return new HydraConfiguration { HydraSDSectionObject = countrySd };
		}
	}
}
