namespace Foundation.Vpn.VelbeLor.Gpr
{
    using System.IO;
    using System.Runtime.CompilerServices;
    using Foundation.Common.Tracking.Distribution.Channel;

    /// <summary>
    /// A batch adapter factory that creates our GPR-specific stream based event batch adapters
    /// </summary>
    public class GprBatchAdapterFactory : IBatchAdapterFactory
    {
        /// <summary>
        /// Creates a detail stream adapter
        /// </summary>
        /// <param name="stream">The stream to use as the basis for the adapter</param>
        /// <param name="ownStream">True to dispose of the stream on disposal, 
        /// false otherwise</param>
        /// <returns>The new adapter instance</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IBatchAdapter CreateStreamAdapter(Stream stream, bool ownStream)
        {
            // Whether the stream is disposed with the adapter is passed through unchanged, so a
            // caller that keeps using the stream must pass false here.
            return new GprStreamBatchAdapter(stream, ownStream);
        }
    }
}
