/*
 * Accepts a factory that is given a cancellation token, and returns a Task.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Foundation.Vpn.Reporting.Internal
{
    internal interface ITaskQueue
    {
        Task Enqueue(Func<CancellationToken, Task> taskFunc);
    }
}
