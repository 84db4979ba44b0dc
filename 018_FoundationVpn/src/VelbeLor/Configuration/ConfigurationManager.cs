/*
 * Gives one shared access point to the main and servers configurations. It starts their downloads,
 * reads their parsed JSON, turns the main JSON into a VelbelorConfiguration and deletes both
 * files. Downloads finish asynchronously, and each completion comes back through
 * ConfigurationDownloadFinished. The manager keeps no data of its own, so ParseConfiguration and
 * GetConfigData see whatever the two configuration singletons hold when called.
 */
using System;
using System.Collections.Generic;
using Foundation.Vpn.VelbeLor.WindowsService.Common;
using Foundation.Vpn.VelbeLor.WindowsService.Gui;
using Newtonsoft.Json.Linq;
using NLog;
using Foundation.Vpn.VelbeLor.WindowsService.Common.Helpers;
using Foundation.Vpn.VelbeLor.WindowsService.Common.Notifications;
namespace Foundation.Vpn.VelbeLor.Configuration
{
    public sealed class ConfigurationManager
    {
        private static ConfigurationManager CManager = null;

        /// <summary>
        /// Creates the instance on the first call and returns that same instance on later calls.
        /// </summary>
        public static ConfigurationManager GetInstance()
        {
            return CManager ?? (CManager = new ConfigurationManager());
        }

        private ConfigurationManager()
        {
        }

        /// <summary>
        /// Both downloads start and this method returns before either finishes; each callback is
        /// attached before its Download call so it is in place when completion arrives.
        /// </summary>
        public void DownloadConfigFiles()
        {
            MainConfiguration manConfiguration = MainConfiguration.GetInstance();
            manConfiguration.OnDownloadFinished += ConfigurationDownloadFinished;
            manConfiguration.Download();
            ServersConfiguration serConfiguration = ServersConfiguration.GetInstance();
            serConfiguration.OnDownloadFinished += ConfigurationDownloadFinished;
            serConfiguration.Download();
        }

        /// <summary>
        /// Any value other than the two known types throws ArgumentOutOfRangeException.
        /// </summary>
        public JObject GetConfigData(ConfigFilesType type)
        {
            MainConfiguration manConfiguration;
            ServersConfiguration serConfiguration;
            switch (type)
            {
                case ConfigFilesType.MainConfig:
                    manConfiguration = MainConfiguration.GetInstance();
                    return manConfiguration.Data;
                case ConfigFilesType.ServersConfig:
                    serConfiguration = ServersConfiguration.GetInstance();
                    return serConfiguration.Data;
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }

        public VelbelorConfiguration ParseConfiguration()
        {
            MainConfiguration manConfiguration = MainConfiguration.GetInstance();
            var x = manConfiguration.Data;
            var jPackages = x["packages"];
            var packages = new List<Package>();
            // A missing packages key leaves the list empty rather than failing.
            if (jPackages != null)
            {
                foreach (var jPackage in jPackages)
                {
                    // Missing keys in an entry give null strings and a PackageId of 0; for example
                    // {"id":3,"name":"Basic"} yields PackageId 3 with null Description and Price.
                    var package = new Package
                    {
                        Description = jPackage.Value<string>("description"),
                        PackageId = jPackage.Value<int>("id"),
                        Price = jPackage.Value<string>("price"),
                        Name = jPackage.Value<string>("name"),
                    };
                    packages.Add(package);
                }
            }
            // Top-level keys are read the same way, so a missing latest_version gives 0 and a
            // missing show_status_page_after_connection gives false.
            VelbelorConfiguration result = new VelbelorConfiguration
            {
                ApiBaseUrl = x.Value<string>("api_base_url"),
                BanQuery = x.Value<string>("ban_query"),
                EventExpirationPeriod = x.Value<int>("event_expiration_period"),
                LatestVersion = x.Value<int>("latest_version"),
                Packages = packages,
                ShowStatusPageAfterConnect = x.Value<bool>("show_status_page_after_connection"),
            };
            return result;
        }

        public void DeleteConfigFiles()
        {
            MainConfiguration manConfiguration = MainConfiguration.GetInstance();
            manConfiguration.Delete();
            ServersConfiguration serConfiguration = ServersConfiguration.GetInstance();
            serConfiguration.Delete();
        }


        /// <summary>
        /// Only the servers file triggers work, by calling ReloadCanConnect on the RpcManager
        /// singleton; the main file and any other type are ignored.
        /// </summary>
        private static void ConfigurationDownloadFinished(ConfigFilesType type)
        {
            switch (type)
            {
                case ConfigFilesType.MainConfig:
                    break;
                case ConfigFilesType.ServersConfig:
                    RpcManager.GetInstance().ReloadCanConnect();
                    break;
            }
        }
    }
}
