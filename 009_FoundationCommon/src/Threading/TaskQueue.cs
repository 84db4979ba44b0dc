/*
 * Runs enqueued asynchronous functions one after another. Under the lock, each Enqueue chains a
 * Task.Run onto the previous tail and makes it the new tail, so functions start in enqueue order.
 * A fault or cancellation of an earlier item is swallowed before the next one starts, while each
 * caller still gets its own item's outcome. Each function receives a token linked to the caller's
 * token and the main source, which DisposeAsync cancels.
 */
namespace Foundation.Common.Threading;

using Foundation.Annotations;
using System.Runtime.CompilerServices;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;

public sealed class TaskQueue : ITaskQueue, IAsyncDisposable, IDisposable
{
    private readonly object taskLock;
    private Task currentTask;
    private bool disposed;
    private readonly CancellationTokenSource ctsMain;

    public TaskQueue()
    {
        this.taskLock = new object();
        this.ctsMain = new CancellationTokenSource();
        this.currentTask = Task.CompletedTask;
    }

    public Task<T> Enqueue<T>(Func<CancellationToken, Task<T>> taskFunc, CancellationToken cancellationToken)
    {
        _ = Check.NotNull(taskFunc, nameof(taskFunc));

        lock (this.taskLock)
        {
            if (this.disposed)
                throw new ObjectDisposedException(nameof(TaskQueue));

            var previousTask = this.currentTask;

            var newTask = Task.Run(async () =>
            {
                try
                {
                    await previousTask.ConfigureAwait(false);
                }
                catch { }

                var linkedCts = CancellationTokenSource.CreateLinkedTokenSource(this.ctsMain.Token, cancellationToken);

                try
                {
                    var result = await taskFunc(linkedCts.Token).ConfigureAwait(false);
                    return result;
                }
                finally
                {
                    linkedCts?.Dispose();
                }
            });

            this.currentTask = newTask;
            return newTask;
        }
    }

    public async ValueTask DisposeAsync()
    {
        Task lastTask;
        if (this.disposed)
        {
            this.Dispose();
            return;
        }

        lock (this.taskLock)
        {
            // Enqueue checks this flag under the same lock, so nothing can be chained after
            // lastTask is read, and awaiting lastTask drains the whole queue.
            this.disposed = true;
            lastTask = this.currentTask;
        }

        this.ctsMain.Cancel();

        try
        {
            await lastTask.ConfigureAwait(false);
        }
        catch { }

        this.Dispose();
    }

    public void Dispose()
    {
        this.ctsMain.Dispose();
    }
}
