/*
 * Declares a single asynchronous finalization step that callers await.
 */
using System.Threading.Tasks;

namespace Velbelor.Windows.Sdk
{
    public interface IServiceRegistryFinalizer
    {
        Task Execute();
    }
}
