using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;


namespace Foundation.Common.Threading;

/// <summary>Provides an async-compatible mutual exclusion lock.</summary>
[DebuggerDisplay("Current Count = {CurrentCount}")]
public sealed class AsyncLock : IAsyncDisposable, IDisposable
{
    /// <summary>
    /// This semaphore holds all of the lock state. A CurrentCount of 0 means the lock is held, and
    /// 1 means it is free.
    /// </summary>
    private readonly SemaphoreSlim _semaphore;
    /// <summary>
    /// This flag is only read and written in the dispose paths. The lock methods do not check it;
    /// they rely on the semaphore throwing ObjectDisposedException instead.
    /// </summary>
    private bool _isDisposed;

    /// <summary>Initializes a new instance of the <see cref="AsyncLock" /> class.</summary>
    public AsyncLock()
    {
        // The initial count of 1 and the maximum of 1 make the semaphore act as a mutex. Only one
        // holder is inside at a time, and the count can never rise above 1.
        _semaphore = new SemaphoreSlim(1, 1);
    }

    /// <summary>Deterministically gets a value indicating the number of times that the lock can be concurrently entered without blocking.</summary>
    public int CurrentCount => _semaphore.CurrentCount;

    /// <summary>Blocks the current thread until it can enter the <see cref="AsyncLock" />.</summary>
    /// <returns>A disposable object that releases the lock when it is disposed.</returns>
    /// <exception cref="T:System.ObjectDisposedException">The current instance has been disposed.</exception>
    /// <seealso cref="T:System.Threading.SemaphoreSlim.Wait()" />
    public Releaser Lock()
    {
        _semaphore.Wait();
        // The lock is held from this point until the returned releaser is disposed.
        return new(this);
    }

    /// <summary>Blocks the current thread until it can enter the <see cref="AsyncLock" />, while observing a <see cref="T:System.Threading.CancellationToken" />.</summary>
    /// <param name="token">The <see cref="T:System.Threading.CancellationToken" /> that is used to cancel the operation.</param>
    /// <returns>A disposable object that releases the lock when it is disposed.</returns>
    /// <exception cref="T:System.OperationCanceledException"><paramref name="token" /> was canceled.</exception>
    /// <exception cref="T:System.ObjectDisposedException">The current instance has been disposed.</exception>
    /// <seealso cref="T:System.Threading.SemaphoreSlim.Wait(System.Threading.CancellationToken)" />
    public Releaser Lock(CancellationToken token)
    {
        // Cancellation throws OperationCanceledException before a releaser is created, so nothing
        // is left to release.
        _semaphore.Wait(token);
        return new(this);
    }

    /// <summary>Blocks the current thread until it can enter the <see cref="AsyncLock" />, using a <see cref="T:System.TimeSpan" /> to measure the time interval.</summary>
    /// <param name="timeout">A <see cref="T:System.TimeSpan" /> that represents the number of milliseconds to wait, or a <see cref="F:System.Threading.Timeout.InfiniteTimeSpan" /> to wait indefinitely.</param>
    /// <returns>A disposable object that releases the lock when it is disposed.</returns>
    /// <exception cref="T:System.ArgumentOutOfRangeException">
    ///   <paramref name="timeout" /> is a negative number other than -1 milliseconds, which represents an infinite time-out -or- timeout is greater than <see cref="F:System.Int32.MaxValue" />.</exception>
    /// <exception cref="T:System.ObjectDisposedException">The current instance has been disposed.</exception>
    /// <seealso cref="T:System.Threading.SemaphoreSlim.Wait(System.TimeSpan)" />
    public Releaser Lock(TimeSpan timeout)
    {
        if (!_semaphore.Wait(timeout)) throw new TimeoutException();
        return new(this);
    }

    /// <summary>Blocks the current thread until it can enter the <see cref="AsyncLock" />, using a <see cref="T:System.TimeSpan" /> to measure the time interval, while observing a <see cref="T:System.Threading.CancellationToken" />.</summary>
    /// <param name="timeout">A <see cref="T:System.TimeSpan" /> that represents the number of milliseconds to wait, or a <see cref="F:System.Threading.Timeout.InfiniteTimeSpan" /> to wait indefinitely.</param>
    /// <param name="token">The <see cref="T:System.Threading.CancellationToken" /> that is used to cancel the operation.</param>
    /// <returns>A disposable object that releases the lock when it is disposed.</returns>
    /// <exception cref="T:System.ArgumentOutOfRangeException">
    ///   <paramref name="timeout" /> is a negative number other than -1 milliseconds, which represents an infinite time-out -or- timeout is greater than <see cref="F:System.Int32.MaxValue" />.</exception>
    /// <exception cref="T:System.OperationCanceledException"><paramref name="token" /> was canceled.</exception>
    /// <exception cref="T:System.ObjectDisposedException">The current instance has been disposed.</exception>
    /// <seealso cref="T:System.Threading.SemaphoreSlim.Wait(System.TimeSpan,System.Threading.CancellationToken)" />
    public Releaser Lock(TimeSpan timeout, CancellationToken token)
    {
        if (!_semaphore.Wait(timeout, token)) throw new TimeoutException();
        return new(this);
    }

    /// <summary>Asynchronously waits to enter the <see cref="AsyncLock" />.</summary>
    /// <returns>A <see cref="T:System.Threading.Tasks.ValueTask" /> that will complete when the caller has entered the lock.</returns>
    /// <exception cref="T:System.ObjectDisposedException">The current instance has been disposed.</exception>
    /// <seealso cref="T:System.Threading.SemaphoreSlim.WaitAsync()" />
    public ValueTask<Releaser> LockAsync() => WaitAsync(_semaphore.WaitAsync());

    /// <summary>Asynchronously waits to enter the <see cref="AsyncLock" />, while observing a <see cref="T:System.Threading.CancellationToken" />.</summary>
    /// <param name="token">The <see cref="T:System.Threading.CancellationToken" /> that is used to cancel the operation.</param>
    /// <returns>A <see cref="T:System.Threading.Tasks.ValueTask" /> that will complete when the caller has entered the lock or when cancellation has been requested.</returns>
    /// <exception cref="T:System.OperationCanceledException"><paramref name="token" /> was canceled.</exception>
    /// <exception cref="T:System.ObjectDisposedException">The current instance has been disposed.</exception>
    /// <seealso cref="T:System.Threading.SemaphoreSlim.WaitAsync(System.Threading.CancellationToken)" />
    public ValueTask<Releaser> LockAsync(CancellationToken token) => WaitAsync(_semaphore.WaitAsync(token));

    /// <summary>Asynchronously waits to enter the <see cref="AsyncLock" />, using a <see cref="T:System.TimeSpan" /> to measure the time interval.</summary>
    /// <param name="timeout">A <see cref="T:System.TimeSpan" /> that represents the number of milliseconds to wait, or a <see cref="F:System.Threading.Timeout.InfiniteTimeSpan" /> to wait indefinitely.</param>
    /// <returns>A <see cref="T:System.Threading.Tasks.ValueTask" /> that will complete when the caller has entered the lock or the time interval has elapsed.</returns>
    /// <exception cref="T:System.ArgumentOutOfRangeException">
    ///   <paramref name="timeout" /> is a negative number other than -1 milliseconds, which represents an infinite time-out -or- timeout is greater than <see cref="F:System.Int32.MaxValue" />.</exception>
    /// <exception cref="T:System.ObjectDisposedException">The current instance has been disposed.</exception>
    /// <seealso cref="T:System.Threading.SemaphoreSlim.WaitAsync(System.TimeSpan)" />
    public ValueTask<Releaser> LockAsync(TimeSpan timeout) => WaitAsync(_semaphore.WaitAsync(timeout));

    /// <summary>Asynchronously waits to enter the <see cref="AsyncLock" />, using a <see cref="T:System.TimeSpan" /> to measure the time interval, while observing a <see cref="T:System.Threading.CancellationToken" />.</summary>
    /// <param name="timeout">A <see cref="T:System.TimeSpan" /> that represents the number of milliseconds to wait, or a <see cref="F:System.Threading.Timeout.InfiniteTimeSpan" /> to wait indefinitely.</param>
    /// <param name="token">The <see cref="T:System.Threading.CancellationToken" /> that is used to cancel the operation.</param>
    /// <returns>A <see cref="T:System.Threading.Tasks.ValueTask" /> that will complete when the caller has entered the lock, the time interval has elapsed or cancellation has been requested.</returns>
    /// <exception cref="T:System.ArgumentOutOfRangeException">
    ///   <paramref name="timeout" /> is a negative number other than -1 milliseconds, which represents an infinite time-out -or- timeout is greater than <see cref="F:System.Int32.MaxValue" />.</exception>
    /// <exception cref="T:System.OperationCanceledException"><paramref name="token" /> was canceled.</exception>
    /// <exception cref="T:System.ObjectDisposedException">The current instance has been disposed.</exception>
    /// <seealso cref="T:System.Threading.SemaphoreSlim.WaitAsync(System.TimeSpan,System.Threading.CancellationToken)" />
    public ValueTask<Releaser> LockAsync(TimeSpan timeout, CancellationToken token) => WaitAsync(_semaphore.WaitAsync(timeout, token));

    /// <summary>Provides a <see cref="ValueTask" /> that represents the asynchronous dispose operation.</summary>
    public async ValueTask DisposeAsync()
    {
        // Waiting for the lock first lets whoever holds it finish before the semaphore is torn
        // down. The releaser obtained here is never disposed, so the lock stays taken and later
        // callers cannot enter it.
        if (!_isDisposed) await LockAsync().ConfigureAwait(false);

        // Dispose runs even when the instance is already disposed. Its own flag check makes that
        // repeat call do nothing.
        Dispose();
    }

    /// <summary>Releases all resources used by the current instance of the <see cref="AsyncLock" /> class.</summary>
    public void Dispose()
    {
        // Repeated calls are allowed and do nothing after the first one.
        if (_isDisposed) return;

        // The semaphore is disposed before the flag is set. A second Dispose call returns early
        // once the flag is set, so the semaphore is disposed only once along this path.
        _semaphore.Dispose();
        _isDisposed = true;
    }

    /// <summary>
    /// The async overloads without a timeout share this method, so a releaser is built the same way
    /// in each of those cases once the semaphore task finishes.
    /// </summary>
    private async ValueTask<Releaser> WaitAsync(Task waitTask)
    {
        // Awaiting lets a cancellation or an ObjectDisposedException from the semaphore reach the
        // caller before any releaser exists. A failed wait therefore never yields a handle that
        // could release a lock this caller does not hold.
        await waitTask.ConfigureAwait(false);

        // A releaser is created only after the wait has completed successfully, so every handle
        // stands for one entry into the semaphore.
        return new(this);
    }

    /// <summary>Builds a releaser once a timed semaphore wait has entered the lock.</summary>
    private async ValueTask<Releaser> WaitAsync(Task<bool> waitTask)
    {
        if (!await waitTask.ConfigureAwait(false)) throw new TimeoutException();
        return new(this);
    }

    /// <summary>Represents that the acquired lock of a <see cref="AsyncLock" /> can be released.</summary>
    public readonly struct Releaser : IDisposable
    {
        /// <summary>
        /// Being a readonly struct, the handle can be copied freely. Every copy refers to the same
        /// lock.
        /// </summary>
        private readonly AsyncLock _asyncLock;

        /// <summary>
        /// The releaser keeps the owning lock so that disposing it reaches that lock's semaphore. A
        /// default instance has no lock and would throw NullReferenceException when disposed.
        /// </summary>
        internal Releaser(AsyncLock @lock)
        {
            _asyncLock = @lock;
        }

        /// <summary>Releases the lock</summary>
        public void Dispose()
        {
            // The release happens only while the count is zero. The semaphore's maximum is 1, so a
            // release at count 1 would throw SemaphoreFullException; this check stops a second
            // Dispose of a releaser from releasing a lock that is already free.
            if (_asyncLock._semaphore.CurrentCount == 0) _asyncLock._semaphore.Release();
        }
    }
}
