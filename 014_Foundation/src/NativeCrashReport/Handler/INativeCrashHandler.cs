namespace Foundation.NativeCrashReport.Handler;

using System;
using JetBrains.Annotations;

[PublicAPI]
internal interface INativeCrashHandler
{
    /// <summary>
    /// Raised when a crash dump has been queued for reporting.
    /// </summary>
    event EventHandler<NativeCrashEventArgs> DumpInQueue;
}
