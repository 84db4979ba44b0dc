/*
 * Wraps an ITaskQueue so that each Enqueue first hands a fixed operation name to
 * TaskQueueHelper.SetContextOperationName. It then forwards the function and token unchanged to
 * the inner queue and returns that queue's result.
 */
namespace Foundation.Common.Threading;

using System;
using System.Threading;
using System.Threading.Tasks;
using Annotations;

public static class TaskQueueAttributingExtensions
{
    public static ITaskQueue WithOperationName(this ITaskQueue taskQueue, string operationName)
    {
        return new OperationAttributeNameTaskQueue(taskQueue, operationName);
    }

    private sealed class OperationAttributeNameTaskQueue : ITaskQueue
    {
        public OperationAttributeNameTaskQueue(ITaskQueue taskQueue, string operationName)
        {
            Check.NotNull(taskQueue, nameof(taskQueue));
            Check.NotEmpty(operationName, nameof(operationName));
            this.taskQueue = taskQueue;
            this.operationName = operationName;
        }

        private readonly ITaskQueue taskQueue;
        private readonly string operationName;

        public async Task<T> Enqueue<T>(Func<CancellationToken, Task<T>> taskFunc, CancellationToken cancellationToken)
        {
            // The name is set before the inner Enqueue call, so whatever the helper records is
            // already in place when the inner queue receives the function.
            TaskQueueHelper.SetContextOperationName(this.operationName);
            return await taskQueue.Enqueue(taskFunc, cancellationToken).ConfigureAwait(false);
        }
    }
}
