/*
 * Event arguments that pass a single dump FileInfo to event subscribers.
 */
using System;
using System.IO;
using Foundation.Annotations;

namespace Foundation.NativeCrashReport.Handler
{
    public sealed class NativeCrashEventArgs : EventArgs
    {
        public NativeCrashEventArgs(FileInfo dumpFile)
        {
            DumpFile = Check.NotNull(dumpFile, nameof(dumpFile));
        }

        /// <summary>
        /// Getter-only, so it is assigned once in the constructor and cannot be replaced
        /// afterwards.
        /// </summary>
        public FileInfo DumpFile { get; }
    }
}
