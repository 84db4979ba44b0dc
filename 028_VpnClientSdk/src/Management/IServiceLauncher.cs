/*
 * Declares starting the service asynchronously and stopping it, each reporting success as a bool.
 */
using System.Threading.Tasks;

namespace Velbelor.Windows.Sdk.Management
{
    internal interface IServiceLauncher
    {
        Task<bool> Launch();

        bool Stop();
    }
}
