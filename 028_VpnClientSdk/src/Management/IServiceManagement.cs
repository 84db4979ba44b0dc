/*
 * Public surface of the management RPC calls; ServiceManagement implements it by forwarding each
 * call over the launched channel.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Velbelor.Windows.Rpc;

namespace Velbelor.Windows.Sdk.Management
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public interface IServiceManagement
    {
        Task<LaunchHydraResult> LaunchHydra(int clientId);

        Task<int> LaunchUpdater(bool waitForExit, string[] thumbprints);
    }
}
