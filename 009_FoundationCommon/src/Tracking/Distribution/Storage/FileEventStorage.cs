using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Foundation.Annotations;
using NLog;

namespace Foundation.Common.Tracking.Distribution.Storage
{
    /// <summary>
    /// Keeps unsent events in memory and in a file, so they are sent after a restart.
    /// </summary>
    public sealed class FileEventStorage : IEventStorage
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        private readonly object gate = new object();
        private readonly IEventRecordSerializationStrategy strategy;
        private readonly string path;
        private List<EventRecord> records;

        public FileEventStorage(IEventRecordSerializationStrategy strategy, string path)
        {
            this.strategy = Check.NotNull(strategy, nameof(strategy));
            this.path = Check.NotNull(path, nameof(path));
            this.records = this.Load();
        }

        public IReadOnlyList<EventRecord> Records
        {
            get
            {
                lock (this.gate)
                {
                    return this.records.ToArray();
                }
            }
        }

        public void Add(EventRecord record)
        {
            Check.NotNull(record, nameof(record));

            lock (this.gate)
            {
                this.records.Add(record);
            }
        }

        public void Remove(IEnumerable<EventRecord> removed)
        {
            Check.NotNull(removed, nameof(removed));

            HashSet<EventRecord> set = new HashSet<EventRecord>(removed);
            lock (this.gate)
            {
                this.records = this.records.Where(r => !set.Contains(r)).ToList();
            }
        }

        public void Save()
        {
            try
            {
                using (FileStream stream = new FileStream(this.path, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    this.strategy.Write(stream, this.Records);
                }
            }
            catch (Exception exception) when (exception is IOException || exception is UnauthorizedAccessException)
            {
                Logger.Warn(exception, "Unable to save events to {0}.", this.path);
            }
        }

        private List<EventRecord> Load()
        {
            try
            {
                using (FileStream stream = new FileStream(this.path, FileMode.OpenOrCreate, FileAccess.Read, FileShare.ReadWrite))
                {
                    return this.strategy.Read(stream).ToList();
                }
            }
            catch (Exception exception) when (exception is IOException || exception is UnauthorizedAccessException)
            {
                Logger.Warn(exception, "Unable to load events from {0}.", this.path);

                return new List<EventRecord>();
            }
        }
    }
}
