/*
 * Launch runs asynchronously, and Stop runs synchronously; each returns a bool.
 */
using System.Threading.Tasks;

namespace Velbelor.Windows.Sdk.Services
{
    internal interface IServiceLauncher
    {
        Task<bool> Launch();

        bool Stop();
    }
}
