/*
 * Wraps an ITaskQueue so that every new Enqueue first calls Cancel on a CancelAllTokensAllocator
 * shared by the wrapper, then runs the task under a token linked from the caller's token and a
 * freshly allocated one. The wrapped queue still does the scheduling; this layer only supplies the
 * combined token.
 */
namespace Foundation.Common.Threading
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using Annotations;

    public static class TaskQueueCancelPreviousExtensions
	{
		public static ITaskQueue CreateCancelPrevious(this ITaskQueue taskQueue)
		{
			return new CancelPreviousTaskQueue(taskQueue);
		}

		class CancelPreviousTaskQueue : ITaskQueue
		{
			readonly ITaskQueue taskQueue;
			readonly CancelAllTokensAllocator cancelAllTokensAllocator;

			public CancelPreviousTaskQueue([NotNull] ITaskQueue taskQueue)
			{
				Check.NotNull(taskQueue, nameof(taskQueue));

				this.taskQueue = taskQueue;
				cancelAllTokensAllocator = new CancelAllTokensAllocator();
			}

			/// <summary>
			/// Cancel runs before the new token is allocated, so this call's own token is obtained
			/// after the cancel step.
			/// </summary>
			public async Task<T> Enqueue<T>(Func<CancellationToken, Task<T>> taskFunc, CancellationToken cancellationToken)
			{
				// Cancel all previous tasks
				cancelAllTokensAllocator.Cancel();

				// Allocate new cancellation token for this task
				using(cancelAllTokensAllocator.AllocateCancellationToken(out var newCancellationToken))
				{
					// Link the given cancellation token with the new one
					using(var cancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, newCancellationToken))
					{
						// Either the caller's token or the allocated token cancels the task, and
						// both using blocks stay open until the awaited task finishes.
						return await taskQueue.Enqueue(taskFunc, cancellationTokenSource.Token).ConfigureAwait(false);
					}
				}
			}
		}
	}
}
