using System;
using System.IO;
using System.Linq;
using System.Net;
using Ionic.Zip;
using Newtonsoft.Json.Linq;
using NLog;

namespace Foundation.Vpn.VelbeLor.Configuration
{
    public abstract class AbstractConfiguration
    {
        public delegate void ConfigDownloadFinished(ConfigFilesType type);

        public ConfigDownloadFinished OnDownloadFinished;

        public JObject Data;

        public ConfigFilesType Type;

        public Uri Uri;

        public string FilePath;

        public string Password;

        public string FileName;

        protected readonly object Locker = new object();

        private static readonly ILogger Log = LogManager.GetCurrentClassLogger();

        private bool _reparsing;

        protected abstract string DebugFileName { get; }

        protected abstract byte[] GetDefaultConfigByteArray();

        /// <summary>
        /// Returns a path under the root of the system drive, in a "FoundationProtect" folder.
        /// </summary>
        public static string GetDebugFileName(string fileName)
        {
            // In debug builds, a file placed at this path takes precedence over the downloaded zip when Parse runs.
            return Path.Combine(Path.GetPathRoot(Environment.SystemDirectory), "FoundationProtect", fileName);
        }

        public void Download()
        {
            using (WebClient client = new WebClient())
            {
                client.DownloadDataCompleted += DownloadCompleted;
                // The download runs asynchronously, and its result arrives later in
                // DownloadCompleted.
                client.DownloadDataAsync(Uri);
            }
        }

        /// <summary>
        /// A cancelled download is dropped without logging, and any other failure is only logged.
        /// OnDownloadFinished runs only after the file is written and parsed successfully.
        /// </summary>
        private void DownloadCompleted(object sender, DownloadDataCompletedEventArgs downloadDataCompletedEventArgs)
        {
            if (downloadDataCompletedEventArgs.Cancelled) return;
            if (downloadDataCompletedEventArgs.Error == null)
            {
                try
                {
                    WriteFile(downloadDataCompletedEventArgs.Result);
                    Parse();
                    // This throws if no handler is attached, and the catch below logs that throw
                    // as a download error.
                    OnDownloadFinished(Type);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "Error while downloading configuration");
                }
            }
            else
            {
                Log.Error(downloadDataCompletedEventArgs.Error, "Error while downloading configuration");
            }
        }

        private void WriteFile(byte[] data)
        {
            // The Exists and Delete checks run outside the lock, so another thread can change the
            // file between the check and the write.
            if (Exists()) Delete();
            lock (Locker)
            {
                File.WriteAllBytes(FilePath, data);
            }
        }

        public bool Exists()
        {
            lock (Locker)
            {
                return File.Exists(FilePath);
            }
        }

        public void Delete()
        {
            if (!Exists()) return;
            lock (Locker)
            {
                File.Delete(FilePath);
            }
        }

        /// <summary>
        /// Overwrites the file on disk with the built-in default bytes.
        /// </summary>
        public void Reset()
        {
            Delete();
            lock (Locker)
            {
                File.WriteAllBytes(FilePath, GetDefaultConfigByteArray());
            }
        }

        /// <summary>
        /// Loads Data from the debug file if it exists in a debug build, otherwise from the first entry of the
        /// password-protected zip.
        /// </summary>
        public void Parse()
        {
            // A missing file is replaced by the defaults, so parsing always has a zip to read.
            if (!Exists()) Reset();
            try
            {
                lock (Locker)
                {
                    string debugFileName = GetDebugFileName(DebugFileName);
#if DEBUG
                    bool useDebugFile = File.Exists(debugFileName);
#else
                    bool useDebugFile = false;
#endif
                    if (useDebugFile)
                    {
                        string rawData = File.ReadAllText(debugFileName);
                        Data = JObject.Parse(rawData);
                    }
                    else
                    {
                        using (ZipFile file = ZipFile.Read(FilePath))
                        {
                            // Only the first entry is read, and an empty archive throws here.
                            ZipEntry e = file.Entries.First();
                            using (MemoryStream ms = new MemoryStream())
                            {
                                e.ExtractWithPassword(ms, Password);
                                // The stream is rewound because extraction leaves the position at
                                // the end.
                                ms.Seek(0, SeekOrigin.Begin);
                                using (TextReader reader = new StreamReader(ms))
                                {
                                    string rawData = reader.ReadToEnd();
                                    Data = JObject.Parse(rawData);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                // On any failure, the file is replaced by the defaults and parsing runs again. If
                // the defaults or the debug file also fail to parse, the failure is logged and parsing stops.
                if (_reparsing)
                {
                    Log.Error("Error while parsing default configuration");
                    return;
                }
                _reparsing = true;
                try
                {
                    Delete();
                    Reset();
                    Parse();
                }
                finally
                {
                    _reparsing = false;
                }
            }
        }
    }
}
