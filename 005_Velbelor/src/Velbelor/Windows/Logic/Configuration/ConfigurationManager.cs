/*
 * Coordinates the two configuration sets, main and servers, each held by its own singleton.
 * Downloading starts the main set and then the servers set. When the servers download finishes,
 * control passes to the VPN session manager to fetch server info and start. Callers can read
 * either set's raw JSON, turn the main set into a typed VelbelorConfiguration with its package
 * list, or delete both sets.
 */
using Velbelor.Windows.Logic.Vpn;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace Velbelor.Windows.Logic.Configuration
{
    /// <summary>
    /// Picks which of the two configuration sets a call works on; it is also passed to the
    /// download-finished handler to say which set completed.
    /// </summary>
    public enum ConfigFilesType
    {
        MainConfig,
        ServersConfig
    }

    public sealed class ConfigurationManager
    {
        #region Singleton Implementation
        private ConfigurationManager() { }
        private static ConfigurationManager _instance;
        public static ConfigurationManager GetInstance()
        {
            // Created on the first call and reused after that.
            return _instance ?? (_instance = new ConfigurationManager());
        }
        #endregion

        /// <summary>
        /// 下載 config file <br/>
        /// </summary>
        public void DownloadConfigFiles()
        {
            var mConfig = MainConfiguration.GetInstance();
            // The handler is attached before Download, so a completion raised during that call is
            // still seen.
            mConfig.OnDownloadFinished += DownloadFinished;

            mConfig.Download();

            var sConfig = ServersConfiguration.GetInstance();
            sConfig.OnDownloadFinished += DownloadFinished;

            sConfig.Download();
        }

        public JObject GetConfigData(ConfigFilesType type)
        {
            switch (type)
            {
                case ConfigFilesType.MainConfig:
                    return MainConfiguration.GetInstance().Data;
                case ConfigFilesType.ServersConfig:
                    return ServersConfiguration.GetInstance().Data;
                default:
                    // Any value outside the two members, such as a cast integer, throws.
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }

        /// <summary>
        /// 解析 ConfigurationData
        /// </summary>
        public VelbelorConfiguration ParseConfiguration()
        {
            var configulationData = MainConfiguration.GetInstance().Data;

            var packages = configulationData.GetValue("packages");

            var packageConfigs = new List<Package>();

            // A missing packages key leaves an empty list rather than null. Each entry becomes one
            // Package in source order, so two entries give a two-item list.
            if (packages != null)
                foreach (var config in packages)
                {
                    var p = new Package
                    {
                        Description = config.Value<string>("description"),
                        PackageId = config.Value<int>("package_id"),
                        Price = config.Value<string>("price"),
                        Name = config.Value<string>("name")
                    };

                    packageConfigs.Add(p);
                }

            return new VelbelorConfiguration
            {
                ApiBaseUrl = configulationData.Value<string>("api_base_url"),
                BanQuery = configulationData.Value<string>("ban_query"),
                EventExpirationPeriod = configulationData.Value<int>("event_expiration_period"),
                LatestVersion = configulationData.Value<int>("latest_version"),
                Packages = packageConfigs,
                ShowStatusPageAfterConnect = configulationData.Value<bool>("show_status_page_after_connect")
            };
        }

        public void DeleteConfigFiles()
        {
            MainConfiguration.GetInstance().Delete();
            ServersConfiguration.GetInstance().Delete();
        }

        #region Helper Function

        private static void DownloadFinished(ConfigFilesType e)
        {
            // Only the servers set triggers a follow-up; a finished main download does nothing
            // here.
            if (e == ConfigFilesType.ServersConfig)
                VpnSessionManager.GetInstance().DownloadServerInfoAndStart();
        }

        #endregion
    }
}
