/*
 * Supplies the tracking pipeline with GprStreamBatchAdapter instances, passing the stream and its
 * ownership flag through unchanged.
 */
using System.IO;
using Foundation.Common.Tracking.Distribution.Channel;

namespace Velbelor.Windows.Sdk.Tracking
{
    internal sealed class GprBatchAdapterFactory : IBatchAdapterFactory
    {
        public IBatchAdapter CreateStreamAdapter(Stream stream, bool ownStream) =>
            new GprStreamBatchAdapter(stream, ownStream);
    }
}
