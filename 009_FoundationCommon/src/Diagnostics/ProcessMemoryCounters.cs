using Foundation.Common.Interop;

namespace Foundation.Common.Diagnostics {
    /// <summary>
    /// Immutable struct presenting process memory information
    /// along with helper methods.
    /// </summary>
    public readonly struct ProcessMemoryCounters {
        /// <summary>
        /// The size fields pass through ToUInt64, so the same code reads them whether the native
        /// size type is 32 or 64 bits. The later cast to long is unchecked by default, so a value
        /// above long.MaxValue would come out negative.
        /// </summary>
        private readonly UnsafeNativeMethods.PROCESS_MEMORY_COUNTERS_EX _counters;

        /// <summary>
        /// Internal so that only this assembly builds instances from native counters. The
        /// properties only read the stored field, and nothing here refreshes it from the process.
        /// </summary>
        internal ProcessMemoryCounters(UnsafeNativeMethods.PROCESS_MEMORY_COUNTERS_EX counters) {
            _counters = counters;
        }

        /// <summary>
        /// The number of page faults.
        /// </summary>
        public long PageFaultCount => _counters.PageFaultCount;
        /// <summary>
        /// The peak working set size, in bytes.
        /// </summary>
        public long PeakWorkingSetSize => (long)_counters.PeakWorkingSetSize.ToUInt64();
        /// <summary>
        /// The current working set size, in bytes.
        /// </summary>
        public long WorkingSetSize => (long)_counters.WorkingSetSize.ToUInt64();
        /// <summary>
        /// The peak paged pool usage, in bytes.
        /// </summary>
        public long QuotaPeakPagedPoolUsage => (long)_counters.QuotaPeakPagedPoolUsage.ToUInt64();
        /// <summary>
        /// The current paged pool usage, in bytes.
        /// </summary>
        public long QuotaPagedPoolUsage => (long)_counters.QuotaPagedPoolUsage.ToUInt64();
        /// <summary>
        /// The peak nonpaged pool usage, in bytes.
        /// </summary>
        public long QuotaPeakNonPagedPoolUsage => (long)_counters.QuotaPeakNonPagedPoolUsage.ToUInt64();
        /// <summary>
        /// The current nonpaged pool usage, in bytes.
        /// </summary>
        public long QuotaNonPagedPoolUsage => (long)_counters.QuotaNonPagedPoolUsage.ToUInt64();
        /// <summary>
        /// The Commit Charge value in bytes for this process. Commit Charge is the total amount
        /// of memory that the memory manager has committed for a running process.
        /// </summary>
        public long PagefileUsage => (long)_counters.PagefileUsage.ToUInt64();
        /// <summary>
        /// The peak value in bytes of the Commit Charge during the lifetime of this process.
        /// </summary>
        public long PeakPagefileUsage => (long)_counters.PeakPagefileUsage.ToUInt64();
        /// <summary>
        /// The current amount of memory that cannot be shared with other processes, in bytes.
        /// </summary>
        public long PrivateUsage => (long)_counters.PrivateUsage.ToUInt64();
    }
}
