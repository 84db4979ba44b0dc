/*
 * Runs asynchronous jobs one after another. Each enqueued job first awaits the job queued before
 * it, and all jobs share one cancellation token. A lock guards the tail of the chain and the
 * disposed flag. DisposeAsync stops new work, cancels the token, waits for the tail to settle,
 * then disposes the token source.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.Common.Threading;

namespace Foundation.Vpn.Reporting.Internal
{
    internal sealed class TaskQueue : ITaskQueue, Foundation.Common.IAsyncDisposable, IDisposable
    {
        private readonly object _syncRoot;
        private readonly CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Tail of the job chain. It starts completed so the first job runs at once.
        /// </summary>
        private Task _previousTask;

        private bool _disposed;

        public TaskQueue()
        {
            _syncRoot = new object();
            _cancellationTokenSource = new CancellationTokenSource();
            _previousTask = TaskServices.CompletedTask;
        }
        
        public Task Enqueue(Func<CancellationToken, Task> taskFunc)
        {
            Check.NotNull(taskFunc, nameof(taskFunc));
            
            lock (_syncRoot)
            {
                if (_disposed)
                {
                    throw new ObjectDisposedException(nameof(TaskQueue));
                }
                
                // Replacing the tail under the lock ensures two concurrent callers never chain
                // onto the same task.
                _previousTask = Enqueue(_previousTask);
                return _previousTask;
            }
            
            async Task Enqueue(Task previousTask)
            {
                // If an earlier job faults or is cancelled, that outcome is reported to its own
                // caller only, so later jobs in the chain still run.
                try
                {
                    await previousTask.ConfigureAwait(false);
                }
                catch
                {
                }
                // Jobs that start after DisposeAsync receive an already cancelled token.
                await taskFunc(_cancellationTokenSource.Token).ConfigureAwait(false);
            }
        }

        public async ValueTask DisposeAsync()
        {
            Task tasks;
            
            lock (_syncRoot)
            {
                if (_disposed)
                {
                    return;
                }
                
                _disposed = true;
                tasks = _previousTask;
            }
            
            // Cancellation happens outside the lock. Any fault of the tail is swallowed so
            // disposal still completes.
            _cancellationTokenSource.Cancel();
            try
            {
                await tasks.ConfigureAwait(false);
            }
            catch
            {
            }
            
            Dispose();
        }

        /// <summary>
        /// Disposes only the token source; it neither cancels running jobs nor sets _disposed.
        /// </summary>
        public void Dispose()
        {
            _cancellationTokenSource.Dispose();
        }
    }
}
