using System.Threading.Tasks;

namespace Foundation.Common.Tracking.Distribution
{
    /// <summary>
    /// Holds tracked events until they are sent.
    /// </summary>
    public interface IEventBacklog
    {
        Task Enqueue(TrackMetadata metadata);

        /// <summary>
        /// Sends every held event now.
        /// </summary>
        Task Flush();
    }
}
