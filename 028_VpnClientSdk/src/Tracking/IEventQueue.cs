/*
 * Declares an event queue that can be flushed asynchronously.
 */
using System.Threading.Tasks;

namespace Velbelor.Windows.Sdk.Tracking
{
    public interface IEventQueue
    {
        Task Flush();
    }
}
