/*
 * Singleton for the servers configuration set. It mirrors the main set but has its own file name,
 * endpoint, password and built-in resource. A finished download of this set is what starts the VPN
 * session.
 */
using System.IO;

namespace Velbelor.Windows.Logic.Configuration
{
    public class ServersConfiguration : Configuration
    {
        #region Singleton Impelementation

        private static ServersConfiguration _instance;
        private static readonly object SyncLock = new object();
        public static ServersConfiguration GetInstance()
        {
            lock (SyncLock)
            {
                // Uses its own lock, separate from the main set's, so the two instances are
                // created independently.
                return _instance ?? (_instance = new ServersConfiguration());
            }
        }

        #endregion

        public const string ServersConfigFileName = "cfg_s";
        private static string ConfigFilePath => Path.Combine(Utility.AppDataFolder, ServersConfigFileName);
        private static string Pass => "SERVERS_CONFIG_PASSWORD_PLACEHOLDER";
        protected override string DebugFileName => "cfg_s.debug.json";
        protected override byte[] GetDefaultConfigByteArray()
        {
            return Properties.Resources.cfg_s;
        }


        private ServersConfiguration()
        {
            Type = ConfigFilesType.ServersConfig;
            Uri = new System.Uri(Utility.ServerConfigurationEndpoint);
            FileName = ServersConfigFileName;
            FilePath = ConfigFilePath;
            Password = Pass;
            // Parse runs inside the private constructor, so it happens once, on the first
            // GetInstance call.
            Parse();
        }
    }
}
