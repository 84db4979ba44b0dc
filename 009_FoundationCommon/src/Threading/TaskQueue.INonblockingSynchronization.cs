using System;
using System.Threading;
using System.Threading.Tasks;

namespace Foundation.Common.Threading
{
    /// <summary>
    /// Represents a queue that enqueues tasks and executes them in order, without ever blocking the thread. Methods
    /// must be awaited and will return their values from the enqueued tasks.
    /// </summary>
    public interface ITaskQueue
    {
        /// <summary>
        /// Inserts a task into the queue, executes it when it gets to the front, and returns that task's results.
        /// </summary>
        /// <typeparam name="T">The task's return type.</typeparam>
        /// <param name="taskFunc">A function whose result will be returned when the task is run.</param>
        /// <param name="cancellationToken">The queue will honor cancellation requests when the task is run.</param>
        /// <returns>The return result of the function passed in.</returns>
        Task<T> Enqueue<T>(Func<CancellationToken, Task<T>> taskFunc, CancellationToken cancellationToken);
    }
}
