using System.Threading;
using System.Threading.Tasks;

namespace Foundation.Vpn.ServiceDiscovery
{
    /// <summary>Represents an class that discovers fallback interface configuration settings information from service.</summary>
    public interface IInterfaceConfigDiscoverer
    {
        /// <summary>Asynchronously queries the interface config's fallback adapter configuration from server.</summary>
        /// <param name="cancellationToken">The cancellation token to cancel operation.</param>
        Task<InterfaceConfig> QueryInterfaceConfig(CancellationToken cancellationToken);
    }
}
