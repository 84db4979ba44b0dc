namespace Foundation.Vpn.VelbeLor.Gpr
{
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using Foundation.Common;
    using Foundation.Common.Tracking.Distribution.Channel;
    using Foundation.Common.Tracking.Distribution.Storage;

    /// <summary>
    /// Stream-based batching that's specific to the way we dispose of our batches.
    /// GPR batch records are delimited by newlines
    /// </summary>
    public sealed class GprStreamBatchAdapter : BaseStreamBatchAdapter
    {
        /// <summary>
        /// The newline buffer
        /// </summary>
        private readonly byte[] lineBreak;

        /// <summary>
        /// The number of event records written
        /// </summary>
        private int eventsWritten;

        /// <summary>
        /// Initializes a new instance of the <see cref="GprStreamBatchAdapter"/> class.
        /// </summary>
        /// <param name="stream">The stream to write to</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public GprStreamBatchAdapter(
            Stream stream)
            : this(stream, true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GprStreamBatchAdapter"/> class.
        /// </summary>
        /// <param name="stream">The stream to write to</param>
        /// <param name="takeOwn">True to take ownership of the stream</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public GprStreamBatchAdapter(
            Stream stream, 
            bool takeOwn)
            : base(stream, takeOwn)
        {
            // A single LF byte (10) is used as the record separator, and no carriage return is
            // written.
            this.lineBreak = new byte[]
                {
                    10
                };

            this.eventsWritten = 0;
        }

        /// <summary>
        /// Writes a record to the batch stream
        /// </summary>
        /// <param name="record">The record to write</param>
        /// <returns>A task that represents the process of writing the record bytes</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override async Task WriteRecord(EventRecord record)
        {
            Guard.ThrowIfNullArgument(record);

            // Every record after the first is preceded by a LF
            if (this.eventsWritten > 0)
            {
                await this.OutputStream.WriteAsync(
                    this.lineBreak,
                    0,
                    this.lineBreak.Length)
                    .ConfigureAwait(false);
            }

            // The record bytes are written as they are, so a record that itself contains a LF byte
            // would split into two lines for anything reading the batch.
            await this.OutputStream.WriteAsync(
                record.What,
                0,
                record.What.Length)
                .ConfigureAwait(false);
            // The count goes up only after both writes finish. If a write fails, the next record
            // is therefore not preceded by a separator when nothing was written yet.
            this.eventsWritten = this.eventsWritten + 1;
        }
    }
}
