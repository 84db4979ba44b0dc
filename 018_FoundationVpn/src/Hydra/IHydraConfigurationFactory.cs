using System.Threading;
using System.Threading.Tasks;
using Foundation.Vpn.Hydra.Configuration;

namespace Foundation.Vpn.Hydra
{
	/// <summary>
	/// Makes the engine configuration for a connection to a virtual location.
	/// </summary>
	internal interface IHydraConfigurationFactory
	{
		Task<HydraConfiguration> Create(VpnLocation virtualLocation, CancellationToken cancellationToken);
	}
}
