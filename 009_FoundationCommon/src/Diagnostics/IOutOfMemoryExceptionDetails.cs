namespace Foundation.Common.Diagnostics {
    /// <summary>
    /// Interface representing out of memory exception details.
    /// </summary>
    public interface IOutOfMemoryExceptionDetails {

        /// <summary>
        /// The amount of the physical memory the process has used
        /// at any given point of time.
        /// </summary>
        long WorkingSet { get; set; }

        /// <summary>
        /// The amount of the virtual memory the process has committed
        /// at any given point of time.
        /// </summary>
        long VirtualMemory { get; set; }

        /// <summary>
        /// The amount of the physical memory that can be accessed
        /// only by the process at any given point of time.
        /// </summary>
        long PrivateMemory { get; set; }

        /// <summary>
        /// Gets the number of operating system threads currently
        /// associated with this process.
        /// </summary>
        long ThreadsCount { get; set; }

        /// <summary>
        /// The performance counter for # Bytes in all Heaps.
        /// </summary>
        [PerformanceCounter("# Bytes in all Heaps")]
        long BytesInAllHeaps { get; set; }

        /// <summary>
        /// The performance counter for # Gen 2 collections.
        /// </summary>
        [PerformanceCounter("# Gen 2 Collections")]
        long Gen2Collections { get; set; }

        /// <summary>
        /// The performance counter for # Total committed Bytes.
        /// </summary>
        [PerformanceCounter("# Total committed Bytes")]
        long TotalCommittedBytes { get; set; }

        /// <summary>
        /// The performance counter for # Total reserved Bytes.
        /// </summary>
        [PerformanceCounter("# Total reserved Bytes")]
        long TotalReservedBytes { get; set; }

        /// <summary>
        /// The performance counter for # Finalization survivors.
        /// </summary>
        [PerformanceCounter("Finalization Survivors")]
        long FinalizationSurvivors { get; set; }

        /// <summary>
        /// The performance counter for # Gen 2 heap size.
        /// </summary>
        [PerformanceCounter("Gen 2 heap size")]
        long Gen2HeapSize { get; set; }

        /// <summary>
        /// The performance counter for # Large Object Heap Size.
        /// </summary>
        [PerformanceCounter("Large Object Heap size")]
        long LargeObjectHeapSize { get; set; }

        /// <summary>
        /// The performance counter for # Pinned Objects.
        /// </summary>
        [PerformanceCounter("# of Pinned Objects")]
        long PinnedObjects { get; set; }

        /// <summary>
        /// The performance counter for # GC handles.
        /// </summary>
        [PerformanceCounter("# GC handles")]
        long GCHandles { get; set; }
    }
}
