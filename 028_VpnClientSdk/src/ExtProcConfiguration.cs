/*
 * Supplies folder locations for an external-process component: tool folders beside the running
 * binaries, and per-key data folders under the machine-wide application data folder, created on
 * demand.
 */
using System;
using System.Globalization;
using System.IO;
using Foundation.Vpn.Sdk;

namespace Velbelor.Windows.Sdk
{
    internal sealed class ExtProcConfiguration : IExtProcConfiguration
    {
        public ExtProcConfiguration(IProductInstance productInstance)
        {
            ProductInstance = productInstance;

            string binDirecory = AppDomain.CurrentDomain.BaseDirectory;
            // For a base directory C:\App\ these become C:\App\x86 and C:\App\x64; they are
            // computed once and never checked for existence.
            Tools32Directory = Path.Combine(binDirecory, @"x86");
            Tools64Directory = Path.Combine(binDirecory, @"x64");
        }

        private IProductInstance ProductInstance { get; }

        public string Tools32Directory { get; }
        public string Tools64Directory { get; }

        public string GetOrCreateIsolatedStorageDirectory(string key)
        {
            // For example, key "logs" gives "<CommonApplicationData>\Velbelor\logs". A null key
            // makes Path.Combine throw.
            string directory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), ProductInstance.PrimaryCanonicalName, key);

            if (!Directory.Exists(directory))
            {
                try
                {
                    Directory.CreateDirectory(directory);
                }
                catch (Exception ex)
                {
                    // Creation failures are only logged, so the returned path may not exist and
                    // callers must cope with that.
                    Logger.Error(ex, CultureInfo.InvariantCulture, "Failed to create directory '{0}'", directory);
                }
            }

            return directory;
        }

        private static readonly NLog.ILogger Logger = NLog.LogManager.GetCurrentClassLogger();
    }
}
