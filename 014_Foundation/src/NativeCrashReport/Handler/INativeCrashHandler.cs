/*
 * Declares one event, DumpInQueue, that implementers raise with NativeCrashEventArgs.
 */
namespace Foundation.NativeCrashReport.Handler;

using System;
using Foundation.Annotations;

[PublicAPI]
internal interface INativeCrashHandler
{
    event EventHandler<NativeCrashEventArgs> DumpInQueue;
}
