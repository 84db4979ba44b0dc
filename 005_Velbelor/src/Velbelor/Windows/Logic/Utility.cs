/*
 * Holds process-wide settings and helpers for the Windows client as static members: fixed names,
 * version strings, folder and file paths, service endpoints and a few system operations.
 * LoadConfigurationOverrides fills a shared overrides object from the registry and an optional
 * JSON file. The endpoint and logging getters read that object first and fall back to built-in
 * defaults, so it must run before any of them. CountryName and DeviceId hold shared values and
 * raise their changed events only when the value actually differs. Other helpers pick a free local
 * TCP port, register a URL protocol handler in the registry, delete files quietly and hand out one
 * shared registry-backed data store.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Principal;
using System.Text.RegularExpressions;
using System.Threading;
using Velbelor.Windows.Common.Configuration;
using Foundation.Common;
using Foundation.Common.Data;
using Microsoft.Win32;
using Newtonsoft.Json;

namespace Velbelor.Windows.Logic
{
    public static class Utility
    {
        /// <summary>
        /// Holds the value set through the BackendEndpoint setter; it starts empty, so the getter
        /// skips it until something non-empty is assigned.
        /// </summary>
        private static string backendEndpointOverride = string.Empty;

        private static string deviceId;

        private static string countryName;

        /// <summary>
        /// Null until LoadConfigurationOverrides runs; the endpoint and LogEvents getters
        /// dereference it without a check.
        /// </summary>
        private static VelbelorClientConfigurationOverrides configurationOverrides;

        /// <summary>
        /// Created lazily by GetDataStorage and shared by all later callers.
        /// </summary>
        private static IDataStorage dataStorage;

        private static string currentVpnLibName;

        /// <summary>
        /// Delegate chains behind the CountryNameChanged and DeviceIdChanged events, updated only
        /// through their custom add and remove accessors.
        /// </summary>
        private static EventHandler<string> countryNameChangedHandlers;

        private static EventHandler<string> deviceIdChangedHandlers;

        public static string CountryName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return Utility.countryName;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (Utility.countryName == value)
                {
                    return;
                }
                Utility.countryName = value;
                // The chain is copied to a local first, so a concurrent unsubscribe that clears
                // the field cannot leave a null delegate to call; handlers receive a null sender
                // and the new value.
                EventHandler<string> handlers = Utility.countryNameChangedHandlers;
                if (handlers != null)
                {
                    handlers(null, value);
                }
            }
        }

        public static string AppName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return "CloudVPN";
            }
        }

        public static string GprAppName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return "CloudGPR";
            }
        }

        public static string CurrentVpnLibName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return Utility.currentVpnLibName;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                Utility.currentVpnLibName = value;
            }
        }

        public static string AppVersion
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Prefers the file version and falls back to the assembly version when the file
                // version is null, empty or whitespace.
                Assembly executingAssembly = Assembly.GetExecutingAssembly();
                string fileVersion = executingAssembly.GetFileVersion();
                string assemblyVersion;
                if (string.IsNullOrWhiteSpace(fileVersion))
                {
                    assemblyVersion = executingAssembly.GetAssemblyVersion();
                }
                else
                {
                    assemblyVersion = fileVersion;
                }
                return assemblyVersion;
            }
        }

        public static int AppVersionInt
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return int.Parse(Utility.AppVersion.Replace(".", ""));
            }
        }

        public static string AppDataFolder
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Rooted in the machine-wide common application data folder; CreateDirectory does
                // nothing if the folder already exists, so every read makes sure it exists before
                // callers build file paths on it.
                string text = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), Utility.AppName);
                Directory.CreateDirectory(text);
                return text;
            }
        }

        public static string ApplicationAssetsPath
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Resolves against the application base folder, so it does not depend on the
                // working directory the process was started from.
                return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Assets");
            }
        }

        public static string DatabaseConnectionString
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Points at db.sqlite inside AppDataFolder, so reading this also creates that
                // folder when needed.
                return "Data Source=" + Path.Combine(Utility.AppDataFolder, "db.sqlite");
            }
        }

        public static string AnalyticsTrackingId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return "UA-XXXXXXXX-X";
            }
        }

        public static string BackendEndpoint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Lookup order: a non-blank value from the loaded overrides wins, then a non-empty
                // value assigned through the setter, then the built-in address.
                if (!string.IsNullOrWhiteSpace(Utility.configurationOverrides.BackendEndpoint))
                {
                    return Utility.configurationOverrides.BackendEndpoint;
                }
                if (!string.IsNullOrEmpty(Utility.backendEndpointOverride))
                {
                    return Utility.backendEndpointOverride;
                }
                return "https://api.vpn-service.example";
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                Utility.backendEndpointOverride = value;
            }
        }

        public static string EliteEndpoint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Only the loaded overrides can replace this endpoint; unlike BackendEndpoint it
                // has no setter.
                if (!string.IsNullOrWhiteSpace(Utility.configurationOverrides.EliteEndpoint))
                {
                    return Utility.configurationOverrides.EliteEndpoint;
                }
                return "http://elite.network-monitor.example";
            }
        }

        public static string MainConfigurationEndpoint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Same override-then-default pattern as EliteEndpoint.
                if (!string.IsNullOrWhiteSpace(Utility.configurationOverrides.MainConfigurationEndpoint))
                {
                    return Utility.configurationOverrides.MainConfigurationEndpoint;
                }
                return "https://config.vpn-service.example/win32?v=4.0-Plus";
            }
        }

        public static string ServerConfigurationEndpoint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (!string.IsNullOrWhiteSpace(Utility.configurationOverrides.ServerConfigurationEndpoint))
                {
                    return Utility.configurationOverrides.ServerConfigurationEndpoint;
                }
                return "https://analytics.vpn-service.example/connlog?";
            }
        }

        public static bool LogEvents
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // An explicit override in either direction beats the marker file; without one,
                // logging is on only while a file named EnableLogging exists in the Logs folder
                // under common application data.
                bool? logEvents = Utility.configurationOverrides.LogEvents;
                if (logEvents.HasValue)
                {
                    return logEvents.Value;
                }
                return File.Exists(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "CloudVPN", "Logs", "EnableLogging"));
            }
        }

        public static string ConfigFilePath
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return Path.Combine(Utility.AppDataFolder, "cc.cfg");
            }
        }

        public static bool IsAdmin
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Treats the process as elevated when it runs as the system account or its token
                // holds the Administrators role.
                WindowsIdentity identity = WindowsIdentity.GetCurrent();
                return identity.IsSystem || new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
            }
        }

        public static string ExecutablePath
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Combines the base directory with a fixed executable name; it does not query the
                // running process.
                return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Velbelor.Windows.exe");
            }
        }

        public static string UserAppDataFolder
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            }
        }

        public static string VelbelorRootPath
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // On a 64-bit OS this picks the Program Files (x86) folder, otherwise the regular
                // Program Files folder.
                return Path.Combine(Environment.Is64BitOperatingSystem ? Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) : Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "CloudVPN");
            }
        }

        public static string DeviceId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return Utility.deviceId;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Same change check and null-sender notification as CountryName, feeding
                // DeviceIdChanged subscribers.
                if (Utility.deviceId == value)
                {
                    return;
                }
                Utility.deviceId = value;
                EventHandler<string> handlers = Utility.deviceIdChangedHandlers;
                if (handlers != null)
                {
                    handlers(null, value);
                }
            }
        }

        public static event EventHandler<string> CountryNameChanged
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
                // Lock-free subscription: build the combined chain from a snapshot, publish it
                // with CompareExchange only if the field still holds that snapshot, and retry with
                // the newer value when another thread got in first.
                EventHandler<string> eventHandler = Utility.countryNameChangedHandlers;
                EventHandler<string> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<string> value2 = (EventHandler<string>)Delegate.Combine(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref Utility.countryNameChangedHandlers, value2, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
                // Same retry loop as add, using Delegate.Remove; removing a handler that was never
                // added leaves the chain unchanged.
                EventHandler<string> eventHandler = Utility.countryNameChangedHandlers;
                EventHandler<string> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<string> value2 = (EventHandler<string>)Delegate.Remove(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref Utility.countryNameChangedHandlers, value2, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LoadConfigurationOverrides()
        {
            // The path is built from the root of the system directory's drive plus ProgramData,
            // not from the special-folder lookup used by AppDataFolder.
            string path = Path.Combine(Path.GetPathRoot(Environment.SystemDirectory), "ProgramData", "CloudVPN", "CloudOverride.json");
            Utility.configurationOverrides = new VelbelorClientConfigurationOverrides();
            // Starts from a fresh object on each call and takes only BackendEndpoint from the
            // current user's registry key, defaulting to empty so the getter falls through.
            using (RegistryDataStorage registryDataStorage = new RegistryDataStorage(RegistryHive.CurrentUser, "Software\\Velbelor"))
            {
                Utility.configurationOverrides.BackendEndpoint = registryDataStorage.Read<string>("BackendEndpoint", string.Empty);
            }
            // Without the JSON file, the registry-derived overrides stay in place.
            if (!File.Exists(path))
            {
                return;
            }
            using (StreamReader streamReader = File.OpenText(path))
            {
                // When the file exists, its contents replace the whole object, including the
                // registry BackendEndpoint; a file that deserializes to null yields an empty
                // overrides object instead, so the field is not left null.
                Utility.configurationOverrides = (VelbelorClientConfigurationOverrides)new JsonSerializer().Deserialize(streamReader, typeof(VelbelorClientConfigurationOverrides)) ?? new VelbelorClientConfigurationOverrides();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsEmailValid(string emailAddress)
        {
            // Regex.IsMatch succeeds when any part of the input fits the pattern, and the
            // character classes list lowercase letters only, with no ignore-case option; a null
            // argument throws ArgumentNullException.
            return Regex.IsMatch(emailAddress, "[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetAFreePort()
        {
            // Scans ports 9000 through 65534 upward and returns the first one with no active TCP
            // listener, or 0 when every one is taken; only listening sockets are checked, so a
            // port can still be taken between this call and its use.
            IPEndPoint[] activeTcpListeners = IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners();
            int num = 9000;
            int num2 = 65535;
            var list = Enumerable.Select<IPEndPoint, int>(activeTcpListeners, (IPEndPoint k) => k.Port).ToList<int>();
            int result = 0;
            for (int i = num; i < num2; i++)
            {
                if (!list.Contains(i))
                {
                    result = i;
                    break;
                }
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetRandom(int from, int to)
        {
            // Random.Next excludes its upper bound, so adding one makes to inclusive: GetRandom(1,
            // 3) can return 1, 2 or 3. A new Random is created on each call.
            return new Random().Next(from, to + 1);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RegisterCustomProtocolIfNotExists()
        {
            // Uses the folder of the executing assembly file rather than the AppDomain base
            // directory used by ExecutablePath.
            string executablePath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Velbelor.Windows.exe");
            string subKeyName = "SOFTWARE\\Classes\\velbelor";
            // Each key is opened writable or created under HKEY_LOCAL_MACHINE, and its values are
            // written on every call whether the key existed or not; writing there generally needs
            // an elevated process.
            RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(subKeyName, true) ?? Registry.LocalMachine.CreateSubKey(subKeyName);
            // The default value plus an empty URL Protocol value mark the key as a URL scheme
            // handler.
            registryKey.SetValue("", "URL:velbelor Protocol");
            registryKey.SetValue("URL Protocol", "");
            string subKeyName2 = subKeyName + "\\DefaultIcon";
            (Registry.LocalMachine.OpenSubKey(subKeyName2, true) ?? Registry.LocalMachine.CreateSubKey(subKeyName2)).SetValue("", executablePath);
            // The open command launches the executable with a fixed App argument followed by the
            // invoked URL, which Windows substitutes for %1.
            string subKeyName3 = subKeyName + "\\shell\\open\\command";
            (Registry.LocalMachine.OpenSubKey(subKeyName3, true) ?? Registry.LocalMachine.CreateSubKey(subKeyName3)).SetValue("", string.Format("\"{0}\" \"App=CloudVPN\" \"%1\"", executablePath));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DeleteFile(string path)
        {
            // Best-effort delete: a missing file is skipped and any exception, such as a locked
            // file or denied access, is swallowed, so callers get no signal of failure.
            try
            {
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
            }
            catch
            {
            }
        }

        public static event EventHandler<string> DeviceIdChanged
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
                // Same compare-and-swap subscription loop as CountryNameChanged, applied to the
                // device id handler chain.
                EventHandler<string> eventHandler = Utility.deviceIdChangedHandlers;
                EventHandler<string> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<string> value2 = (EventHandler<string>)Delegate.Combine(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref Utility.deviceIdChangedHandlers, value2, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
                EventHandler<string> eventHandler = Utility.deviceIdChangedHandlers;
                EventHandler<string> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<string> value2 = (EventHandler<string>)Delegate.Remove(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref Utility.deviceIdChangedHandlers, value2, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IDataStorage GetDataStorage()
        {
            // Created on the first call and reused afterwards; it opens the same current-user key
            // that LoadConfigurationOverrides reads BackendEndpoint from.
            return Utility.dataStorage ?? 
                (Utility.dataStorage = new RegistryDataStorage(RegistryHive.CurrentUser, "Software\\Velbelor"));
        }
    }
}
