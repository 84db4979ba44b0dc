using System.IO;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.Common.Tracking.Distribution.Storage;

namespace Foundation.Common.Tracking.Distribution.Channel
{
    /// <summary>
    /// Writes the records of a batch one after the other to a stream; a subclass gives the form
    /// of one record.
    /// </summary>
    public abstract class BaseStreamBatchAdapter : IBatchAdapter
    {
        private readonly bool ownsStream;

        protected BaseStreamBatchAdapter(Stream stream, bool ownsStream)
        {
            OutputStream = Check.NotNull(stream, nameof(stream));
            this.ownsStream = ownsStream;
        }

        protected Stream OutputStream { get; }

        public abstract Task WriteRecord(EventRecord record);

        public async Task WriteBatch(IBatch batch)
        {
            Check.NotNull(batch, nameof(batch));

            foreach (EventRecord record in batch.ToCollection())
            {
                await this.WriteRecord(record).ConfigureAwait(false);
            }

            await OutputStream.FlushAsync().ConfigureAwait(false);
        }

        public void Dispose()
        {
            if (this.ownsStream)
            {
                OutputStream.Dispose();
            }
        }
    }
}
