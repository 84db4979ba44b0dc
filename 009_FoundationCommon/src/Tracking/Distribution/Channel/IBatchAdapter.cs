using System;
using System.Threading.Tasks;
using Foundation.Common.Tracking.Distribution.Storage;

namespace Foundation.Common.Tracking.Distribution.Channel
{
    /// <summary>
    /// Writes a batch of events in the form a channel sends.
    /// </summary>
    public interface IBatchAdapter : IDisposable
    {
        Task WriteBatch(IBatch batch);
    }
}
