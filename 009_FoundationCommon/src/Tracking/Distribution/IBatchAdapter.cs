using System.Threading.Tasks;
using Foundation.Common.Tracking.Distribution.Storage;

namespace Foundation.Common.Tracking.Distribution
{
    /// <summary>
    /// Writes a batch of events in the form a channel sends.
    /// </summary>
    public interface IBatchAdapter
    {
        Task WriteBatch(IBatch batch);
    }
}
