using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.Common.Tracking.Distribution.Events;
using NLog;

namespace Foundation.Common.Tracking.Distribution
{
    /// <summary>
    /// Takes tracked events, lets the event builders add their properties, and hands them to the
    /// backlog; the backlog is flushed when no event came for the quiescence period.
    /// </summary>
    public sealed class EventLog : IEventTracker, IDisposable
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        private readonly IEventBacklog backlog;
        private readonly TimeSpan quiescence;
        private readonly List<IEventBuilder> builders = new List<IEventBuilder>();
        private readonly Timer quiescenceTimer;

        public EventLog(IEventBacklog backlog, TimeSpan quiescence)
        {
            this.backlog = Check.NotNull(backlog, nameof(backlog));
            this.quiescence = quiescence;
            this.quiescenceTimer = new Timer(_ => this.Flush(false), null, Timeout.Infinite, Timeout.Infinite);
        }

        /// <summary>
        /// Builders run in the order they were added.
        /// </summary>
        public void AddEventBuilder(IEventBuilder builder)
        {
            Check.NotNull(builder, nameof(builder));

            lock (this.builders)
            {
                this.builders.Add(builder);
            }
        }

        public void Track(string eventName, IReadOnlyDictionary<string, object> propertyBag)
        {
            Check.NotNull(eventName, nameof(eventName));

            Dictionary<string, object> properties = new Dictionary<string, object>(StringComparer.Ordinal);
            if (propertyBag != null)
            {
                foreach (KeyValuePair<string, object> property in propertyBag)
                {
                    properties[property.Key] = property.Value;
                }
            }

            lock (this.builders)
            {
                foreach (IEventBuilder builder in this.builders)
                {
                    builder.Build(eventName, properties);
                }
            }

            Observe(this.backlog.Enqueue(new TrackMetadata(eventName, properties, DateTimeOffset.UtcNow)));
            this.quiescenceTimer.Change(this.quiescence, Timeout.InfiniteTimeSpan);
        }

        /// <summary>
        /// Sends the held events; <paramref name="wait"/> tells whether the returned task ends
        /// when they are sent or at once.
        /// </summary>
        public Task Flush(bool wait)
        {
            Task flush = Observe(this.backlog.Flush());

            return wait ? flush : Task.CompletedTask;
        }

        public void Dispose() => this.quiescenceTimer.Dispose();

        private static async Task Observe(Task task)
        {
            try
            {
                await task.ConfigureAwait(false);
            }
            catch (Exception exception)
            {
                Logger.Error(exception, "Failed to distribute events.");
            }
        }
    }
}
