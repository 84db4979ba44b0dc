/*
 * Contract for enumerating paths, passing folders to a bool-returning callback and files to an
 * action, with a run event and cancellation.
 */
using System;
namespace Foundation.Common.IO;

using System.Collections.Immutable;
using System.Threading;

public interface ICatalogScanner
{
    void EnumeratePaths(IImmutableList<string> paths,
        EventWaitHandle runEvent,
        Func<string, bool> handleFolder,
        Action<string> handleFile,
        CancellationToken cancellationToken);
}
