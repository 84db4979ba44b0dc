namespace Foundation.Vpn.ServiceDiscovery
{
    /// <summary>
    /// Keys of discovery sections. A section's key is the data contract name of the settings
    /// class read from it.
    /// </summary>
    internal static class SectionKeys
    {
        public const string UpdateInformation = "update";

        public const string VpnProtocols = "vpn_protocols";

        public const string Reachability = "reachability";
    }

    /// <summary>
    /// Section keys and member names of the discovered settings, as their data contracts name them.
    /// </summary>
    internal static class ConfigurationElements
    {
        public static class Update
        {
            public const string Root = "update_info";
            public const string UpdateCheckInterval = "update-check-interval";
            public const string OutOfTunnelUpdateCheckInterval = "out-of-tunnel-check-interval";
            public const string MaxDownloadUpdateTries = "max-download-update-tries";
            public const string AttemptsToKeep = "attempts-to-keep";
        }

        public static class TrackingSettings
        {
            public const string Root = "tracking";
        }
    }

    internal static class ConfigurationValues
    {
        public static class UpdateApp
        {
            public const string DefaultUpdateExeName = "installer.exe";
        }

        public static class Updateserver
        {
            public const string IsCritical = "critical";
            public const string Version = "version";
            public const string Size = "size";
            public const string Uri = "uri";
            public const string InstallTimeAbstinence = "install_time_abstinence";
            public const string UpdateTimeAbstinence = "update_time_abstinence";
        }
    }

    /// <summary>
    /// The section names the discoverers look up by name.
    /// </summary>
    internal static class Strings
    {
        public static string GetString(string name) => name;

        public static class VpnServiceDiscoveryConfigurationSection
        {
            public const string LATENCY = "latency";
            public const string SERVER_LOAD = "server_load";
            public const string NATIVE_CRASH_REPORT = "crash_rpt";
        }

        public static class HttpHosts
        {
            /// <summary>
            /// The crash report server: the setting CrashReportHost (App.config), else the backend stand-in.
            /// </summary>
            public static readonly string FENRIVAN_COM = System.Configuration.ConfigurationManager.AppSettings["CrashReportHost"] ?? "127.0.0.1:5080";
        }
    }
}
