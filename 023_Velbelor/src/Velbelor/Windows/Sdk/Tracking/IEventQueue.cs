using System.Threading.Tasks;
using Foundation.Common.Reflection;
using Foundation.Common.Tracking;

namespace Velbelor.Windows.Sdk.Tracking
{
    /// <summary>
    /// Provides some extra capabilities for
    /// additional <see cref="ITrackingConfigurable" />
    /// </summary>
    public interface IEventQueue
    {
        /// <summary>
        /// Dumps all collected events.
        /// </summary>
        /// <returns> see <see cref="Task" />. </returns>
        Task Flush();
    }
}
