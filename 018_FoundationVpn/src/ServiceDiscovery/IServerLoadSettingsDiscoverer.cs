using System.Threading;
using System.Threading.Tasks;

namespace Foundation.Vpn.ServiceDiscovery
{
    /// <summary>Represents an class that discovers server load settings information from service.</summary>
    public interface IServerLoadSettingsDiscoverer
    {
        /// <summary>Asynchronously query server load settings from server.</summary>
        Task<ServerLoadSettings> QueryServerLoadSettings(CancellationToken cancellationToken = default(CancellationToken));
    }
}
