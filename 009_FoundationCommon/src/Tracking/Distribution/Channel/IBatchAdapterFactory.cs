using System.IO;

namespace Foundation.Common.Tracking.Distribution.Channel
{
    /// <summary>
    /// Makes the adapters that write batches to a stream.
    /// </summary>
    public interface IBatchAdapterFactory
    {
        IBatchAdapter CreateStreamAdapter(Stream stream, bool leaveOpen);
    }
}
