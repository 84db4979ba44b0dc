/*
 * Walks a set of starting paths breadth-first, passing every file found to one callback and
 * letting another decide which folders are descended into. Top-level files go straight to the file
 * callback, while top-level folders go into a FIFO queue. Each dequeued folder has its files
 * reported first and its subfolders appended to the queue, so shallower folders are always
 * finished before deeper ones. Before each folder the walk blocks on a run event, which pauses it,
 * and stops for good once the cancellation token fires.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IO;
using System.IO.Abstractions;
using System.Threading;
using Foundation.Annotations;
using Microsoft.Extensions.Logging;

namespace Foundation.Common.IO
{
    public class CatalogScanner : ICatalogScanner
    {
        private readonly ILogger _logger;
        private readonly System.IO.Abstractions.IFileSystem _fileSystem;
        private readonly ILongPathHelper _longPathHelper;

        public CatalogScanner(ILogger<CatalogScanner> logger, ILongPathHelper longPathHelper, System.IO.Abstractions.IFileSystem fileSystem)
        {
            Check.NotNull(logger, nameof(logger));
            Check.NotNull(longPathHelper, nameof(longPathHelper));
            Check.NotNull(fileSystem, nameof(fileSystem));

            _logger = logger;
            _longPathHelper = longPathHelper;
            _fileSystem = fileSystem;
        }

        /// <summary>
        /// A null handleFolder visits every folder, and a folder for which it returns false is
        /// skipped together with everything under it. Exceptions from handleFile are caught only
        /// for top-level paths; inside folders they leave this method.
        /// </summary>
        public void EnumeratePaths(IImmutableList<string> paths, EventWaitHandle runEvent, Func<string, bool>? handleFolder, Action<string>? handleFile, CancellationToken cancellationToken)
        {
            Check.NotNull(paths, nameof(paths));

            // Stands in for a missing runEvent; it starts signalled and is never reset, so the
            // wait below never blocks on it.
            using var resetEvent = new ManualResetEvent(true);
            // Cancellation sits at index 0 because WaitAny reports the lowest signalled index, so
            // a cancelled token wins even when the run event is also set.
            var waitHandles = new[] { cancellationToken.WaitHandle, runEvent ?? resetEvent };
            var queue = new Queue<string>();

            foreach (var path in paths)
            {
                // A path that cannot be read, such as one that does not exist, is logged and
                // skipped without stopping the remaining paths.
                try
                {
                    if (_fileSystem.File.GetAttributes(path).HasFlag(FileAttributes.Directory))
                    {
                        queue.Enqueue(path);
                    }
                    else
                    {
                        handleFile?.Invoke(path);
                    }
                }
                catch (Exception exception)
                {
                    _logger.LogError(exception, $"{nameof(EnumeratePaths)} has thrown an {{ExceptionType}} while scanning the path {{Path}}.", "unhandled exception", path);
                }
            }

            while (queue.Count > 0)
            {
                // Blocks while the run event is unsignalled, which pauses the walk between
                // folders; a result of 0 means the token was cancelled.
                if (WaitHandle.WaitAny(waitHandles, Timeout.InfiniteTimeSpan) == 0)
                    break;

                var folder = queue.Dequeue();

                if (handleFolder == null || handleFolder(folder))
                {
                    IEnumerator<string>? filesEnumerator;

                    try
                    {
                        filesEnumerator = _longPathHelper.EnumerateFiles(folder).GetEnumerator();
                    }
                    catch (DirectoryNotFoundException)
                    {
                        // A folder that vanished after being queued is skipped silently, including
                        // its subfolders, because control never reaches the directory listing.
                        continue;
                    }
                    catch (Exception exception)
                    {
                        _logger.LogError(exception, $"{nameof(EnumeratePaths)} has thrown an {{ExceptionType}} while scanning the path {{Path}}.", "unhandled exception", folder);
                        continue;
                    }

                    while (true)
                    {
                        // Cancellation is polled per entry so that a long listing stops promptly;
                        // the outer wait then sees the token and ends the walk.
                        if (cancellationToken.IsCancellationRequested)
                            break;

                        try
                        {
                            // A failure mid-listing keeps the entries already reported and drops
                            // the rest of this folder's files, but its subfolders are still listed
                            // below.
                            if (!filesEnumerator.MoveNext())
                                break;
                        }
                        catch (Exception exception)
                        {
                            _logger.LogError(exception, $"{nameof(EnumeratePaths)} has thrown an {{ExceptionType}} while scanning the path {{Path}}.", "unhandled exception", folder);
                            break;
                        }

                        handleFile?.Invoke(filesEnumerator.Current);
                    }

                    IEnumerator<string>? directoriesEnumerator;

                    try
                    {
                        directoriesEnumerator = _longPathHelper.EnumerateDirectories(folder).GetEnumerator();
                    }
                    catch (DirectoryNotFoundException)
                    {
                        continue;
                    }
                    catch (Exception exception)
                    {
                        _logger.LogError(exception, $"{nameof(EnumeratePaths)} has thrown an {{ExceptionType}} while scanning the path {{Path}}.", "unhandled exception", folder);
                        continue;
                    }

                    while (true)
                    {
                        if (cancellationToken.IsCancellationRequested)
                            break;

                        try
                        {
                            if (!directoriesEnumerator.MoveNext())
                                break;
                        }
                        catch (Exception exception)
                        {
                            _logger.LogError(exception, $"{nameof(EnumeratePaths)} has thrown an {{ExceptionType}} while scanning the path {{Path}}.", "unhandled exception", folder);
                            break;
                        }

                        // Subfolders are queued instead of recursed into, so each one passes
                        // through the wait and the handleFolder check above.
                        queue.Enqueue(directoriesEnumerator.Current);
                    }
                }
            }
        }
    }
}
