using System.Threading.Tasks;
using Foundation.Annotations;
using NLog;

namespace Foundation.Common.Tracking.Distribution
{
    /// <summary>
    /// Logs every event on its way into the backlog it wraps.
    /// </summary>
    public sealed class LoggingEventBacklogDecorator : IEventBacklog
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        private readonly IEventBacklog backlog;

        public LoggingEventBacklogDecorator(IEventBacklog backlog)
        {
            this.backlog = Check.NotNull(backlog, nameof(backlog));
        }

        public Task Enqueue(TrackMetadata metadata)
        {
            Check.NotNull(metadata, nameof(metadata));

            Logger.Info("Event {0}: {1}", metadata.EventName, string.Join(", ", metadata.Properties));

            return this.backlog.Enqueue(metadata);
        }

        public Task Flush() => this.backlog.Flush();
    }
}
