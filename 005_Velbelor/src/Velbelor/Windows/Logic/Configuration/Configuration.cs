using System;
using System.IO;
using System.Linq;
using System.Net;
using Foundation.Logger;
using Ionic.Zip;
using Newtonsoft.Json.Linq;


namespace Velbelor.Windows.Logic.Configuration
{
    /// <summary>
    /// A downloadable zipped JSON config with a local file cache, a built-in default, and a debug
    /// override file.
    /// </summary>
    public abstract class Configuration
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
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(Configuration));
        private bool _reparsing;

        protected abstract string DebugFileName { get; }

        protected abstract byte[] GetDefaultConfigByteArray();

        public static string GetDebugFileName(string fileName)
        {
            // The debug override, read in debug builds only, lives in a "BNconfig" folder at the
            // root of the system drive.
            return Path.Combine(Path.GetPathRoot(Environment.SystemDirectory), "BNconfig", fileName);
        }

        /// <summary>
        /// Starts an asynchronous download; on success the file is replaced, reparsed, and
        /// OnDownloadFinished is invoked, which throws if unset, and that is logged.
        /// </summary>
        public void Download()
        {
            using (var client = new WebClient())
            {
                client.DownloadDataCompleted += (sender, args) =>
                {
                    if (args.Cancelled)
                    {
                        // A cancelled download leaves the existing file and Data unchanged.
                        return;
                    }
                    if (args.Error == null)
                    {
                        try
                        {
                            Write(args.Result);
                            Parse();
                            OnDownloadFinished(Type);
                        }
                        catch (Exception e)
                        {
                            Logger.Error(e, "DownloadDataCompleted error");
                        }
                    }
                    else
                    {
                        Logger.Error(args.Error, "DownloadDataCompleted error");
                    }
                };
                client.DownloadDataAsync(Uri);
            }
        }

        /// <summary>
        /// Write replaces the cached file with the downloaded bytes.
        /// </summary>
        private void Write(byte[] data)
        {
            if (Exists())
            {
                Delete();
            }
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
            if (!Exists())
            {
                return;
            }
            lock (Locker)
            {
                File.Delete(FilePath);
            }
        }

        /// <summary>
        /// Replaces the cached file with the built-in default config.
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
        /// Fills Data from the debug file if present in a debug build, otherwise from the first zip
        /// entry decrypted with Password.
        /// </summary>
        public void Parse()
        {
            if (!Exists())
            {
                // A missing cache is replaced with the default first, so ZipFile.Read has a file.
                Reset();
            }
            try
            {
                lock (Locker)
                {
                    var pathLocal = GetDebugFileName(DebugFileName);
#if DEBUG
                    var useDebugFile = File.Exists(pathLocal);
#else
                    var useDebugFile = false;
#endif
                    if (useDebugFile)
                    {
                        var text = File.ReadAllText(pathLocal);
                        Data = JObject.Parse(text);
                    }
                    else
                    {
                        using (var zipFile = ZipFile.Read(FilePath))
                        {
                            var entry = zipFile.Entries.First();
                            using (var ms = new MemoryStream())
                            {
                                entry.ExtractWithPassword(ms, Password);
                                // Extraction leaves the stream at its end; rewinding lets the
                                // reader see the content.
                                ms.Seek(0, SeekOrigin.Begin);
                                using (var reader = new StreamReader(ms))
                                {
                                    var text = reader.ReadToEnd();
                                    Data = JObject.Parse(text);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // On any failure the cache is reset to the default and parsed again once; if that
                // fails too, for example with a bad debug file, the failure is logged and parsing
                // stops.
                if (_reparsing)
                {
                    Logger.Error("Parse error of the default config");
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
