/*
 * Passes tracking entries between producers and a consumer through files in one directory. Append
 * serializes each entry to UTF-8 JSON behind a 4-byte length prefix and writes the whole batch
 * into a new, uniquely named .tracks file. The internal constructor builds the consuming side: it
 * feeds files already in the directory to the callback, then watches for last-write changes and
 * hands each changed file to the callback. Read is a lazy iterator, so a file is only parsed, and
 * then deleted, as the callback enumerates the returned sequence.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Foundation.Common.Serialization;
using Foundation.Common.Threading;

namespace Foundation.Common.Tracking
{
    public sealed class TransientStorage : IDisposable
    {
        // Fields
        private readonly Action<IEnumerable<TrackMetadata>> mConsumerCallback;
        private readonly FileSystemWatcher mWatcher;
        private readonly DirectoryInfo mDirectoryInfo;

        // Constructors
        internal TransientStorage(DirectoryInfo directoryInfo, Action<IEnumerable<TrackMetadata>> consumer)
        {
            // The public constructor sets only the directory, which leaves the watcher and
            // callback null. This is why Dispose uses a null-conditional call.
            this.mDirectoryInfo = Guard.VerifyArgumentNotNull(directoryInfo, nameof(directoryInfo));
            this.mConsumerCallback = Guard.VerifyArgumentNotNull(consumer, nameof(consumer));

            var directoryExists = this.mDirectoryInfo.Exists;
            if (!directoryExists)
            {
                Directory.CreateDirectory(this.mDirectoryInfo.FullName);
            }

            // create file system watcher.
            this.mWatcher = new FileSystemWatcher(this.mDirectoryInfo.FullName, "*");
            this.mWatcher.NotifyFilter = NotifyFilters.LastWrite;
            this.mWatcher.Changed += OnFileChanged;
            this.mWatcher.EnableRaisingEvents = true;

            // consume previous entries.
            if (directoryExists)
            {
                // Backlog is read only when the directory already existed, because a freshly
                // created directory holds no files. The watcher is started first, so a file
                // written during the scan can be delivered twice.
                this.ConsumePreviousEntries();
            }
        }

        // Methods
        private void ConsumePreviousEntries()
        {
            FileInfo[] fileInfos = new FileInfo[0];
            try
            {
                fileInfos = this.mDirectoryInfo.GetFiles("*");
            }
            catch
            {
                // ignored.
            }

            foreach (var fileInfo in fileInfos)
            {
                try
                {
                    // Enumeration happens inside the callback. Parse errors and the file's
                    // deletion therefore occur there, and any exception they raise is swallowed
                    // here.
                    this.mConsumerCallback(Read(fileInfo));
                }
                catch
                {
                    // ignored
                }
            }
        }

        private void OnFileChanged(object o, FileSystemEventArgs x)
        {
            if (x.ChangeType != WatcherChangeTypes.Changed)
            {
                return;
            }

            try
            {
                var fileInfo = new FileInfo(x.FullPath);
                // The task only builds the lazy sequence and does no reading. Reading happens when
                // OnLoaded's callback enumerates it.
                Task.Factory.StartNew(() => Read(fileInfo))
                    .ContinueWith(OnLoaded);
            }
            catch
            {
                // ignored
            }
        }

        private void OnLoaded(Task<IEnumerable<TrackMetadata>> o)
        {
            if (o.Status == TaskStatus.RanToCompletion)
            {
                try
                {
                    this.mConsumerCallback(o.Result);
                }
                catch
                {
                    // Note: Ignore the exception.
                }
            }
            else
            {
                // Faulted or canceled tasks are passed to IgnoreFault instead of the consumer.
                Foundation.Common.Threading.TaskExtensions.IgnoreFault(o);
            }
        }

        internal static IEnumerable<TrackMetadata> Read(FileInfo o)
        {
            using (var reader = new BinaryReader(new MemoryStream(File.ReadAllBytes(o.FullName))))
            {
                // Each record is a length followed by a payload. For example, a 10-byte JSON entry
                // takes 4 + 10 = 14 bytes. The loop stops when fewer than 4 bytes remain.
                while (reader.BaseStream.Length - reader.BaseStream.Position >= sizeof(int))
                {
                    var bytes = reader.ReadBytes(4);
                    if (bytes.Length != sizeof(int))
                    {
                        break;
                    }

                    var size = BitConverter.ToInt32(bytes, 0);
                    bytes = reader.ReadBytes(size);
                    if (bytes.Length != size)
                    {
                        // A truncated final record is dropped, and the file is still deleted
                        // afterward.
                        break;
                    }

                    yield return ObjectFormatter.FromJson<TrackMetadata>(Encoding.UTF8.GetString(bytes));
                }
            }

            // The delete runs only if the consumer enumerates to the end. A consumer that stops
            // early leaves the file in place.
            o.Delete();
        }

        /// <summary>
        /// stops the listener.
        /// </summary>
        public void Dispose()
        {
            this.mWatcher?.Dispose();
        }

        public TransientStorage(DirectoryInfo directoryInfo)
        {
            this.mDirectoryInfo = Guard.VerifyArgumentNotNull(directoryInfo, nameof(directoryInfo));
        }

        public void Append(TrackMetadata entry)
        {
            Append(this.mDirectoryInfo, Enumerable.Repeat(entry, 1));
        }

        public void Append(IEnumerable<TrackMetadata> entries)
        {
            Append(this.mDirectoryInfo, entries);
        }

        internal static void Append(DirectoryInfo directoryInfo, TrackMetadata entry)
        {
            Append(directoryInfo, Enumerable.Repeat(entry, 1));
        }

        internal static void Append(DirectoryInfo directoryInfo, IEnumerable<TrackMetadata> entries)
        {
            Guard.ThrowIfNullArgument(directoryInfo, nameof(directoryInfo));
            Guard.ThrowIfNullArgument(entries, nameof(entries));

            try
            {
                if (!directoryInfo.Exists)
                {
                    Directory.CreateDirectory(directoryInfo.FullName);
                }
            }
            catch
            {
                // If the directory cannot be created, the entries are discarded without an error.
                return;
            }

            using (var memoryStream = new MemoryStream())
            {
                foreach (var entry in entries)
                {
                    var data = Encoding.UTF8.GetBytes(ObjectFormatter.ToJson(entry));
                    var size = BitConverter.GetBytes(data.Length);
                    memoryStream.Write(size, 0, size.Length);
                    memoryStream.Write(data, 0, data.Length);
                }

                // An empty batch creates no file, so the watcher never sees an empty change.
                if (memoryStream.Length == 0)
                {
                    return;
                }

                // A fresh GUID name is used on every call, so FileMode.Append in practice creates
                // a new file. Concurrent writers never share a file.
                var fileInfo = new FileInfo(FindFreeFilePath(directoryInfo));
                try
                {
                    using (var stream = new FileStream(fileInfo.FullName, FileMode.Append))
                    {
                        var bytes = memoryStream.ToArray();
                        stream.Write(bytes, 0, bytes.Length);
                    }
                }
                catch
                {
                    // ignored
                }
            }
        }

        // Helpers
        internal static DirectoryInfo CreateDefaultInstance()
        {
            // The result is CommonApplicationData, then the assembly's product name, then data,
            // then transientStorages.
            return new DirectoryInfo(Path.Combine(Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), typeof(TransientStorage).Assembly.GetProductName()), "data"), "transientStorages"));
        }
        
        private static string FindFreeFilePath(DirectoryInfo directoryInfo)
        {
            return Path.Combine(directoryInfo.FullName, Guid.NewGuid().ToString("N") + ".tracks");
        }
    }
}
