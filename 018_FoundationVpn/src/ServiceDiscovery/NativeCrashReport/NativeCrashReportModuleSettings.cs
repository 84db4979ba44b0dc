/*
 * Describes native crash reporting for one module: whether it is on, whether logs are attached,
 * the dump type and count, and the report count and retry count. The constructor supplies the
 * defaults, and Default hands out a freshly constructed instance that carries them.
 */
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace Foundation.Vpn.ServiceDiscovery.NativeCrashReport
{
    [DataContract]
    public sealed class NativeCrashReportModuleSettings
    {
        /// <summary>
        /// Builds a new object on every read, so callers never share one instance through this
        /// property.
        /// </summary>
        internal static NativeCrashReportModuleSettings Default
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return new NativeCrashReportModuleSettings(); }
        }

        public NativeCrashReportModuleSettings()
        {
            Enabled = true;
            IncludeLogs = true;
            DumpCount = 3;
            ReportCount = 10;
            ReportTries = 3;
        }

        [DataMember(Name = "enabled")]
        public bool Enabled { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

        [DataMember(Name = "include_logs")]
        public bool IncludeLogs { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

        /// <summary>
        /// The constructor does not set DumpType, so a constructed instance starts with 0 here.
        /// </summary>
        [DataMember(Name = "dump_type")]
        public int DumpType { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

        [DataMember(Name = "dump_count")]
        public int DumpCount { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

        [DataMember(Name = "report_count")]
        public int ReportCount { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

        [DataMember(Name = "report_tries")]
        public int ReportTries { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int GetHashCode()
        {
            // Folds all six fields in order: the running value is multiplied by 397 and then XORed
            // with the next field's hash. With the defaults, Enabled true hashes to 1, and 1*397 ^
            // 1 (IncludeLogs true) gives 396 before DumpType is mixed in.
            return ((((Enabled.GetHashCode()*397 ^ IncludeLogs.GetHashCode())*397 ^ DumpType.GetHashCode())*397 ^ DumpCount.GetHashCode())*397 ^ ReportCount.GetHashCode())*397 ^ ReportTries.GetHashCode();
        }
    }
}
