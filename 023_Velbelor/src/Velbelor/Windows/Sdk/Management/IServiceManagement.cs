using System.Threading.Tasks;
using Foundation.Common;
using Velbelor.Windows.Rpc;

namespace Velbelor.Windows.Sdk.Management
{
    /// <summary>
    /// Manages the serviceName externally.
    /// </summary>
    public interface IServiceManagement
    {
        /// <summary>
        /// Launches hydra.
        /// </summary>
        /// <param name="clientId">The client id. </param>
        /// <returns> see <see cref="Task{TResult}"/>.</returns>
        Task<LaunchHydraResult> LaunchHydra(int clientId);

        /// <summary>
        /// Launches updater.
        /// </summary>
        /// <param name="waitForExit"> The flag for potential reinstall.</param>
        /// <returns> see <see cref="Task{TResult}"/>.</returns>
        Task<int> LaunchUpdater(bool waitForExit, string[] thumbprints);
    }
}
