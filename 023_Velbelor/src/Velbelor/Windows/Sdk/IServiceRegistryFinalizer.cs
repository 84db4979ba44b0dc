using System.Threading.Tasks;
using Foundation.Common;

namespace Velbelor.Windows.Sdk
{
    /// <summary>
    /// The registry is filled after VPN service has been installed or reinstalled.
    /// </summary>
    public interface IServiceRegistryFinalizer
    {
        /// <summary>
        /// Allows you to perform the post registry creation operations
        /// e.g. filling of some registry keys.
        /// </summary>
        /// <returns> see <see cref="Task" />.</returns>
        Task Execute();
    }
}
