using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.Common.Data;
using Foundation.Common.Tracking.Distribution.Channel;
using Foundation.Common.Tracking.Distribution.Events;
using Foundation.Common.Tracking.Distribution.Storage;
using Foundation.Common.Web;
using NLog;

namespace Foundation.Common.Tracking.Distribution
{
    /// <summary>
    /// Serializes tracked events into the storage and sends them in batches through the HTTP
    /// channel: when a batch is full and on flush. A batch that fails stays stored and is tried
    /// again; an event is dropped after the policy's send attempts or longevity.
    /// </summary>
    public sealed class EventBacklog : IEventBacklog, IDisposable, IAsyncDisposable
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        private readonly DistributionPolicy policy;
        private readonly HttpChannel channel;
        private readonly IValueProvider<Bool> isTrafficDiverted;
        private readonly IEventStorage storage;
        private readonly IBatchAdapterFactory adapterFactory;
        private readonly IEventSerializer serializer;
        private readonly SemaphoreSlim sending = new SemaphoreSlim(1, 1);

        public EventBacklog(DistributionPolicy policy, HttpChannel channel, IValueProvider<Bool> isTrafficDiverted, IEventStorage storage, IBatchAdapterFactory adapterFactory, IEventSerializer serializer)
        {
            this.policy = Check.NotNull(policy, nameof(policy));
            this.channel = Check.NotNull(channel, nameof(channel));
            this.isTrafficDiverted = Check.NotNull(isTrafficDiverted, nameof(isTrafficDiverted));
            this.storage = Check.NotNull(storage, nameof(storage));
            this.adapterFactory = Check.NotNull(adapterFactory, nameof(adapterFactory));
            this.serializer = Check.NotNull(serializer, nameof(serializer));
        }

        /// <summary>
        /// Raised with the endpoint a batch could not reach.
        /// </summary>
        public event ValueEventHandler<Uri> EndpointFailed;

        public Task Enqueue(TrackMetadata metadata)
        {
            Check.NotNull(metadata, nameof(metadata));

            this.storage.Add(new EventRecord(this.serializer.SerializeEvent(metadata), metadata.ConstructionTime));

            return this.storage.Records.Count >= this.policy.BatchLimit
                ? this.Send(EventTrigger.BatchFull)
                : Task.CompletedTask;
        }

        public Task Flush() => this.Send(EventTrigger.Flush);

        public async ValueTask DisposeAsync()
        {
            await this.Flush().ConfigureAwait(false);
            this.Dispose();
        }

        public void Dispose() => this.storage.Save();

        private async Task Send(EventTrigger why)
        {
            await this.sending.WaitAsync().ConfigureAwait(false);
            try
            {
                DateTimeOffset oldest = DateTimeOffset.UtcNow - this.policy.Longevity;
                EventRecord[] dropped = this.storage.Records
                    .Where(r => r.When < oldest || r.FailedAttempts >= this.policy.MaxSendAttempts)
                    .ToArray();
                this.storage.Remove(dropped);

                IReadOnlyList<EventRecord> pending = this.storage.Records;
                for (int start = 0; start < pending.Count; start += this.policy.BatchLimit)
                {
                    LimitedListBatch batch = new LimitedListBatch(this.policy.BatchLimit);
                    foreach (EventRecord record in pending.Skip(start).Take(this.policy.BatchLimit))
                    {
                        batch.TryAdd(record);
                    }

                    if (!await this.SendBatch(why, batch).ConfigureAwait(false))
                    {
                        foreach (EventRecord record in batch.ToCollection())
                        {
                            record.CountFailedAttempt();
                        }

                        break;
                    }

                    this.storage.Remove(batch.ToCollection());
                }

                this.storage.Save();
            }
            finally
            {
                this.sending.Release();
            }
        }

        private async Task<bool> SendBatch(EventTrigger why, IBatch batch)
        {
            Logger.Trace("Sending {0} events ({1}, traffic diverted: {2}).", batch.Count, why, (bool)this.isTrafficDiverted.Value);
            using (MemoryStream stream = new MemoryStream())
            {
                using (IBatchAdapter adapter = this.adapterFactory.CreateStreamAdapter(stream, false))
                {
                    await adapter.WriteBatch(batch).ConfigureAwait(false);
                }

                try
                {
                    using (ByteArrayContent content = new ByteArrayContent(stream.ToArray()))
                    using (HttpChannelRequest request = this.channel.CreateRequest(HttpMethod.Post, new Uri(string.Empty, UriKind.Relative), content))
                    using (HttpChannelResponse response = await request.Invoke().ConfigureAwait(false))
                    {
                        await response.ReadAsByteArray().ConfigureAwait(false);
                    }

                    return true;
                }
                catch (HttpRequestException exception)
                {
                    Logger.Warn(exception, "Unable to reach {0}.", this.channel.BaseAddress);
                    this.EndpointFailed?.Invoke(this, new ValueEventArgs<Uri>(this.channel.BaseAddress));
                }
                catch (Exception exception) when (exception is HttpChannelException || exception is TimeoutException || exception is OperationCanceledException)
                {
                    Logger.Warn(exception, "Unable to send events.");
                }

                return false;
            }
        }
    }
}
