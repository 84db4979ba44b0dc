/*
 * Carries crash-report settings: an upload address, a refresh period and per-module settings
 * looked up by module name without regard to case. Serialization goes through the internal
 * members, whose accessors turn raw values into the public view. A received module map is copied
 * into an immutable case-insensitive dictionary, and a non-positive refresh value falls back to
 * six hours. The dump and queue folder paths are computed once in the static constructor.
 * GetDefault builds a fresh instance that has one module entry.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using Foundation.Annotations;
using Foundation.Extensions;
using Foundation.Vpn.Common;

namespace Foundation.Vpn.ServiceDiscovery.NativeCrashReport
{
    [DataContract(Namespace = "urn:sd", Name = "crash_rpt")]
    public sealed class NativeCrashReportSettings
    {
        /// <summary>
        /// 21600 seconds is six hours.
        /// </summary>
        private const int DefaultSettingsRefreshSeconds = 21600;

        public NativeCrashReportSettings()
        {
            // Starts as an empty map, so Modules is not null on a constructed instance.
            Modules = ImmutableDictionary<string, NativeCrashReportModuleSettings>.Empty.WithComparers(StringComparer.OrdinalIgnoreCase);
        }

        [IgnoreDataMember]
        public static string DumpsPath
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return EarliestDumpsPath; }
        }

        [IgnoreDataMember]
        public static string QueuePath
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return EarliestQueuePath; }
        }

        [DataMember(Name = "report_uri", IsRequired = false)]
        public Uri ReportUri { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] internal set; }

        [IgnoreDataMember]
        public IDictionary<string, NativeCrashReportModuleSettings> Modules { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

        /// <summary>
        /// The getter returns the same object as Modules. The setter copies the incoming pairs, so
        /// later changes to the caller's dictionary do not reach Modules.
        /// </summary>
        [DataMember(Name = "modules", IsRequired = false)]
        internal IDictionary<string, NativeCrashReportModuleSettings> ModulesInternal
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Modules; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { Modules = ImmutableDictionary.CreateRange(StringComparer.OrdinalIgnoreCase, value); }
        }

        [IgnoreDataMember]
        public int SettingsRefreshSeconds
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return SettingsRefreshSecondsInternal > 0 ? SettingsRefreshSecondsInternal : DefaultSettingsRefreshSeconds; }
        }

        [DataMember(Name = "refresh_seconds", IsRequired = false)]
        internal int SettingsRefreshSecondsInternal { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static NativeCrashReportSettings GetDefault()
        {
            // Each call returns a new object whose module map holds only the shell-photon entry,
            // set to NativeCrashReportModuleSettings.Default.
            return new NativeCrashReportSettings
            {
                ReportUri = DefaultReportUri,
                SettingsRefreshSecondsInternal = DefaultSettingsRefreshSeconds,
                ModulesInternal = new Dictionary<string, NativeCrashReportModuleSettings>(StringComparer.OrdinalIgnoreCase) {{"shell-photon", NativeCrashReportModuleSettings.Default}}
            };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool TryGetModuleSettings(string moduleName, out NativeCrashReportModuleSettings settings)
        {
            Check.NotEmpty(moduleName, "moduleName");
            var modulesInternal = ModulesInternal;

            // Lookup uses the case-insensitive comparer, so "Shell-Photon" finds the shell-photon
            // entry. On a miss or a null map, settings stays null and the method returns false.
            settings = null;
            return modulesInternal != null && modulesInternal.TryGetValue(moduleName, out settings);
        }

        [OnDeserialized]
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnDeserialized(StreamingContext context)
        {
            // If deserialization leaves Modules null, it is replaced with an empty
            // case-insensitive map, so readers get an empty map rather than null.
            if (Modules == null) Modules = ImmutableDictionary<string, NativeCrashReportModuleSettings>.Empty.WithComparers(StringComparer.OrdinalIgnoreCase);
        }

        static NativeCrashReportSettings()
        {
            // The report address is a plain-http endpoint built from a host string resource.
            DefaultReportUri = new Uri("http://" + Strings.GetString(Strings.HttpHosts.FENRIVAN_COM) + "/api/winCrashDump");

            var commonApplicationData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            var productName = typeof (NativeCrashReportSettings).Assembly.GetProductName();

            // Both folders sit under the machine-wide application data folder, inside a folder
            // named after the assembly's product name and then ErrorDumps, for example
            // <product>\ErrorDumps\Queue.
            EarliestDumpsPath = Path.Combine(commonApplicationData, productName, "ErrorDumps", "Earliest");
            EarliestQueuePath = Path.Combine(commonApplicationData, productName, "ErrorDumps", "Queue");
        }

        [IgnoreDataMember] private static readonly Uri DefaultReportUri;
        private static readonly string EarliestDumpsPath;
        private static readonly string EarliestQueuePath;
    }
}
