/*
 * Loads and saves the Setting object as a binary file in the app data folder, and reads and writes
 * port numbers and the startup entry in the local-machine registry. LoadSettings first seeds a
 * missing file with defaults, unless the process is admin. It then deserializes the file through a
 * binder that admits only the Setting type. Any failure other than IOException overwrites the file
 * with fresh defaults. DefaultSettings builds a new object on every read, so its install date is
 * the time of that read.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Velbelor.Windows.Logic.User;
using Microsoft.Win32;

namespace Velbelor.Windows.Logic.Settings
{
    public sealed class SettingService : ISettingService
    {
        /// <summary>
        /// Full path of settings.bin, fixed once in the constructor.
        /// </summary>
        private readonly string settingPath;

        public SettingService()
        {
            settingPath = Path.Combine(Utility.AppDataFolder, "settings.bin");
        }

        public Setting LoadSettings()
        {
            // When running as admin a missing file is not created; File.Open then throws
            // FileNotFoundException, which is an IOException, so the defaults are returned without
            // being written.
            if (!File.Exists(settingPath) && !Utility.IsAdmin)
            {
                SaveSettings(DefaultSettings);
            }
            try
            {
                Setting mySetting = null;
                using (Stream file = File.Open(settingPath, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    // The binder only accepts Setting's full type name; any other type name throws
                    // SerializationException, which the general catch below turns into a reset to
                    // defaults.
                    var bf = new BinaryFormatter { Binder = new SettingBinder() };
                    mySetting = (Setting) bf.Deserialize(file);
                }
                return mySetting;
            }
            catch (IOException)
            {
                // The file is locked or unreadable: defaults are returned in memory and the file
                // on disk is left untouched.
                return DefaultSettings;
            }
            catch
            {
                // A corrupt file or a rejected type overwrites the file. Because DefaultSettings
                // is read twice, the saved object and the returned object are separate instances
                // whose install times may differ.
                SaveSettings(DefaultSettings);
                return DefaultSettings;
            }
        }

        public void SaveSettings(Setting setting)
        {
            // FileMode.Create truncates any existing file; no binder is set because it only
            // matters when reading.
            using (Stream fs = File.Open(settingPath, FileMode.Create))
            {
                var bf = new BinaryFormatter();
                bf.Serialize(fs, setting);
            }
        }

        /// <summary>
        /// Recomputed on each access: AppInstallationDate is the current UTC time and
        /// LatestRemoteVersion is the running version.
        /// </summary>
        public Setting DefaultSettings
        {
            get
            {
                return new Setting
                {
                    AppInstallationDate = DateTime.UtcNow,
                    DeviceId = string.Empty,
                    DeviceLinkingTimeOut = 0,
                    EntrancePageShown = false,
                    InternalMode = false,
                    LastPingDate = DateTime.MinValue,
                    LatestRemoteVersion = Utility.AppVersionInt,
                    NumberOfSuccessfulConnections = 0,
                    OnDemand = false,
                    ServerAddress = "gateway.example:7268", 
                    UpdateUrl = String.Empty,
                    UserCountry = String.Empty,
                    UserEmailAddress = String.Empty,
                    UserId = String.Empty,
                    LinkingStatus =DeviceLinkingStatus.NotLinked, 
                    MaxNumberOfDeviceCanBeLinked = 0,
                    NumberOfDevicesLinked = 0,
                    ServiceConnectionPort = 0,
                    RunOnStartUp =false,
                    FirstTime = true,
                    ConnectedCount = 0,
                    IsPremium = false
                };
            }
        }

        /// <summary>
        /// Reads the ServicePort value under HKLM\SOFTWARE\&lt;AppName&gt;. A missing value
        /// converts from null to 0, and a missing key makes OpenSubKey return null, which throws
        /// and is caught, so 0 also stands for not set.
        /// </summary>
        public int ReadServicePort()
        {
            var softwareKeyPath =
            string.Concat("SOFTWARE\\",
              Utility.AppName);

            try
            {
              return Convert.ToInt32(Registry.LocalMachine.OpenSubKey(softwareKeyPath, false).GetValue("ServicePort"));
            }
            catch
            {
              return 0;
            }
        }

        public void WriteServicePort(int port)
        {
            var softwareKeyPath =
            string.Concat("SOFTWARE\\",
              Utility.AppName);

            // CreateSubKey makes sure the key exists before it is reopened writable; registry
            // errors here are not caught and reach the caller.
            Registry.LocalMachine.CreateSubKey(softwareKeyPath);
            Registry.LocalMachine.OpenSubKey(softwareKeyPath, true).SetValue("ServicePort", port);
        }

        public void AddToSystemStartup()
        {
            var regEditRunKey =
             Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run",
               true);

             // Writing under the machine-wide Run key starts the executable at logon for every
             // user; an exception from opening or writing the key reaches the caller.
             regEditRunKey.SetValue(Utility.AppName, Utility.ExecutablePath);
        }

        public void RemoveFromSystemStartup()
        {
             var regEditRunKey =
             Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run",
               true);

             try
             {
              // DeleteValue throws when the value is absent; the empty catch lets removal be
              // called repeatedly without error.
              regEditRunKey.DeleteValue(Utility.AppName);
             }
             catch
             { }
        }

        public int ReadManagementPort()
        {
            var softwareKeyPath =
            string.Concat("SOFTWARE\\",
              Utility.AppName);

            try
            {
              // Same lookup as ReadServicePort, for the ManagementPort value; a missing key or
              // value gives 0.
              return Convert.ToInt32(Registry.LocalMachine.OpenSubKey(softwareKeyPath, false).GetValue("ManagementPort"));
            }
            catch
            {
              return 0;
            }
        }

        public void WriteManagementPort(int port)
        {
            var softwareKeyPath =
            string.Concat("SOFTWARE\\",
              Utility.AppName);

            Registry.LocalMachine.CreateSubKey(softwareKeyPath);
            Registry.LocalMachine.OpenSubKey(softwareKeyPath, true).SetValue("ManagementPort", port);
        }

        public void DeleteSettingFile()
        {
            Utility.DeleteFile(settingPath);
        }

        /// <summary>
        /// Type filter used by LoadSettings; assemblyName is ignored, so only the full type name
        /// decides.
        /// </summary>
        private sealed class SettingBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (typeName == typeof(Setting).FullName)
                {
                    return typeof(Setting);
                }
                throw new SerializationException("Unexpected type in settings file.");
            }
        }
    }
}
