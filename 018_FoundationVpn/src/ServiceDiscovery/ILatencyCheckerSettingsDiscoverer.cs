using System.Threading;
using System.Threading.Tasks;
using Foundation.Vpn.ServiceDiscovery.LatencyChecker;

namespace Foundation.Vpn.ServiceDiscovery
{
    /// <summary>Represents an class that discovers latency checker information from service.</summary>
    public interface ILatencyCheckerSettingsDiscoverer
    {
        /// <summary>Asynchronously query latency checker settings from server.</summary>
        Task<LatencyCheckerSettings> QueryLatencyCheckerSettings(CancellationToken cancellationToken = default(CancellationToken));
    }
}
