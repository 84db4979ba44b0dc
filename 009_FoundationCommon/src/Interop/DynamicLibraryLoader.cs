/*
 * Reference-counts loads of a native library whose path comes from a subclass. The first Load
 * opens the library, each Load returns a handle that releases one count, and the last release
 * frees it. All state is guarded by one lock. Because Monitor locks are reentrant, FreeLibrary and
 * ThrowIfDisposed can lock again from inside Load or Dispose. Disposing the loader frees any
 * library that is still loaded.
 */
using System;
using Microsoft.Extensions.Logging;
using Foundation.Annotations;
namespace Foundation.Common.Interop;

public abstract class DynamicLibraryLoader : IDynamicLibraryLoader, IDisposable
{
    private readonly ILogger logger;
    private readonly object sync = new();
    /// <summary>
    /// Number of outstanding Load handles; the library is open only while this count is above zero.
    /// </summary>
    private int loadCount;
    private SafeLoadLibrary? loadLibrary;
    private bool isDisposed;

    protected abstract string? LibraryPath { get; }

    protected DynamicLibraryLoader(ILogger<DynamicLibraryLoader> logger)
    {
        Check.NotNull(logger);

        this.logger = logger;
    }

    #region IDispose
    public void Dispose()
    {
        this.Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Only the managed path (disposing true) frees the library under the lock. A finalizer-style
    /// call just marks the object as disposed.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (!this.isDisposed)
        {
            if (disposing)
            {
                lock (this.sync)
                {
                    if (!this.isDisposed)
                    {
                        // A nonzero count means some handles were never released; this is logged
                        // as an error and the library is freed anyway.
                        if (this.loadCount != 0)
                        {
                            this.logger.LogError("Count {Count}, so free the library", this.loadCount);

                            this.FreeLibrary();
                        }

                        this.isDisposed = true;
                    }
                }
            }

            this.isDisposed = true;
        }
    }
    #endregion

    #region IDynamicLibraryLoader
    public IDisposable Load()
    {
        lock (this.sync)
        {
            this.ThrowIfDisposed();

            // For example, two Loads give a count of 2. Releasing one leaves 1 and the library
            // stays open; releasing the other reaches 0 and frees it. A later Load opens it again.
            if (this.loadCount == 0)
            {
                var libraryPath = this.LibraryPath;

                this.logger.LogTrace("Load library from '{LibraryPath}'", libraryPath);

                this.loadLibrary = SafeLoadLibrary.LoadLibrary(libraryPath, false);
            }

            this.loadCount++;

            // Per-handle flag captured by the closure, so disposing the same handle twice
            // decrements the count only once.
            var isReleaseCalled = false;
            var result = Disposable.Create(() =>
            {
                lock (this.sync)
                {
                    if (isReleaseCalled)
                    {
                        return;
                    }

                    // After the loader is disposed, the library has already been freed, so a late
                    // release does nothing.
                    if (this.isDisposed)
                    {
                        return;
                    }

                    var count = --this.loadCount;
                    if (count == 0)
                    {
                        this.FreeLibrary();
                    }

                    isReleaseCalled = true;
                }
            });

            return result;
        }
    }
    #endregion

    private void FreeLibrary()
    {
        lock (this.sync)
        {
            var loadLibrary = this.loadLibrary;
            if (loadLibrary is not null)
            {
                var libraryPath = this.LibraryPath;

                this.logger.LogTrace("Free library from '{LibraryPath}'", libraryPath);

                loadLibrary.Dispose();

                this.loadLibrary = null;
            }
        }
    }

    private void ThrowIfDisposed()
    {
        lock (this.sync)
        {
            if (this.isDisposed)
            {
                throw new ObjectDisposedException(null);
            }
        }
    }
}
