/*
 * Builds folder paths for external helper processes. The static constructor fixes the base paths
 * once from the entry assembly's directory, which holds the x86 and x64 tool folders. Per-product
 * storage folders sit under the machine-wide common application data folder. Product must be
 * injected before GetOrCreateIsolatedStorageDirectory is called.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Vpn.Sdk;
using Foundation.Vpn.Sdk.IoC;
using NLog;

namespace Calnoren.Service.Application
{
    internal sealed class ExtProcConfiguration : IExtProcConfiguration
    {
        private static readonly ILogger Logger;
        private static readonly string ApplicationBase;
        private static readonly string ToolsBase;

        static ExtProcConfiguration()
        {
            Logger = LogManager.GetCurrentClassLogger();
            ApplicationBase = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
            // Normalises the base into an absolute path, so the tool folder properties below
            // always return full paths.
            ToolsBase = Path.GetFullPath(ApplicationBase);
        }

        internal IProductInstance Product { get; [Externally] set; }

        public string Tools32Directory => Path.Combine(ToolsBase, @"External Processes\x86");

        public string Tools64Directory => Path.Combine(ToolsBase, @"External Processes\x64");

        public string GetOrCreateIsolatedStorageDirectory(string key)
        {
            Logger.Trace(CultureInfo.InvariantCulture, "Generating {0}.Product: {1}.Key: {2} ({3})", nameof(ExtProcConfiguration), "key", key, "Product", Product.DisplayName);

            Guard.AssignArgument(Product, "Product");
            Guard.AssignArgument(key, "key");

            string baseDirectory = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            Logger.Trace("{0}: {1}", "baseDirectory", baseDirectory);

            // The result is base, then display name, then key: with a base of C:\ProgramData, a
            // display name of App and a key of cache, this gives C:\ProgramData\App\cache.
            return Path.Combine(baseDirectory, Product.DisplayName, key);
        }
    }
}
