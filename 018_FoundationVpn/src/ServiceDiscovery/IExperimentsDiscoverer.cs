using System.Threading;
using System.Threading.Tasks;

namespace Foundation.Vpn.ServiceDiscovery
{
    /// <summary>Represents an class that discovers experiments from service.</summary>
    public interface IExperimentsDiscoverer
    {
        /// <summary>Asynchronously queries experiments from server, overridable base settings.</summary>
        /// <returns>A <see cref="Task{Experiments}"/> that, when the operation completes, returns loaded experiments.</returns>
        Task<Experiments> QueryExperiments();

        /// <summary>Asynchronously queries experiments from server, overridable base settings.</summary>
        /// <returns>A <see cref="Task{Experiments}"/> that, when the operation completes, returns loaded experiments.</returns>
        Task<Experiments> QueryExperiments(CancellationToken token);
    }
}
