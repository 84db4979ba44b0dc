/*
 * Writes event records into a batch stream as newline-delimited bytes. A 0x0A byte goes before
 * every record except the first, so records A, B and C produce A\nB\nC with no trailing newline.
 * The counter belongs to each adapter instance, so every new stream starts without a leading
 * delimiter.
 */
using System.IO;
using Foundation.Annotations;
using Foundation.Common.Tracking.Distribution.Channel;
using Foundation.Common.Tracking.Distribution.Storage;

namespace Velbelor.Windows.Sdk.Tracking
{
    internal sealed class GprStreamBatchAdapter : BaseStreamBatchAdapter
    {
        public GprStreamBatchAdapter(Stream stream, bool takeOwn)
            : base(stream, takeOwn)
        {
            _recordsWritten = 0;
        }

        /// <summary>
        /// Writes a given data to a stream.
        /// </summary>
        /// <param name="record">The record to write.</param>
        /// <returns>The <see cref="System.Threading.Tasks.Task"/> to await.</returns>
        public override async System.Threading.Tasks.Task WriteRecord([NotNull] EventRecord record)
        {
            Check.NotNull(record, nameof(record));

            if (_recordsWritten > 0)
                await OutputStream.WriteAsync(_delimiter, 0, _delimiter.Length)
                    .ConfigureAwait(false);

            // The record's bytes are copied unchanged; the adapter adds no escaping of its own.
            await OutputStream.WriteAsync(record.What, 0, record.What.Length)
                .ConfigureAwait(false);
            _recordsWritten++;
        }

        private readonly byte[] _delimiter = { 0x0A };
        private int _recordsWritten;
    }
}
