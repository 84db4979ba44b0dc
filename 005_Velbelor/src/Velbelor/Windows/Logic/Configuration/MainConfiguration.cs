/*
 * Singleton for the main configuration set. It uses a fixed file name in the app data folder,
 * fetches from the main configuration endpoint and keeps a built-in resource copy as its default.
 * Construction fills in the base settings and parses at once.
 */
using System.IO;

namespace Velbelor.Windows.Logic.Configuration
{
    public class MainConfiguration : Configuration
    {
        #region Singleton Impelementation

        private static MainConfiguration _instance;
        private static readonly object SyncLock = new object();
        public static MainConfiguration GetInstance()
        {
            lock (SyncLock)
            {
                // The lock makes concurrent first calls share one instance.
                return _instance ?? (_instance = new MainConfiguration());
            }
        }

        #endregion

        public const string MainConfigFileName = "cfg_m";
        private static string ConfigFilePath => Path.Combine(Utility.AppDataFolder, MainConfigFileName);
        private static string Pass => "MAIN_CONFIG_PASSWORD_PLACEHOLDER";
        protected override string DebugFileName => "cfg_m.debug.json";

        protected override byte[] GetDefaultConfigByteArray()
        {
            return Properties.Resources.cfg_m;
        }

        private MainConfiguration()
        {
            Type = ConfigFilesType.MainConfig;
            Uri = new System.Uri(Utility.MainConfigurationEndpoint);
            FileName = MainConfigFileName;
            FilePath = ConfigFilePath;
            Password = Pass;
            // Runs only after every setting above is assigned.
            Parse();
        }
    }
}
