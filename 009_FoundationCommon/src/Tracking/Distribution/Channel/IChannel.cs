/*
 * Defines a channel contract that creates empty batches and asynchronously sends a batch for a
 * given trigger, returning event records.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Foundation.Common;
using Foundation.Common.Tracking.Distribution.Storage;

namespace Foundation.Common.Tracking.Distribution.Channel
{
    public interface IChannel
    {
        IBatch CreateEmptyBatch();
        Task<IReadOnlyCollection<EventRecord>> SendAsync(EventTrigger why, IBatch batch);
    }
}
