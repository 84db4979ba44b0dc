/*
 * Wraps an ITaskQueue so that exceptions of type TException, or types derived from it, that come
 * out of an enqueued task are first passed to a handler and then rethrown to the caller.
 */
namespace Foundation.Common.Threading
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using Annotations;

    public static class TaskQueueExceptionExtensions
	{
		/// <summary>
		/// Null checks for taskQueue and handler happen in the wrapper's constructor, so a null
		/// argument fails here, at creation.
		/// </summary>
		public static ITaskQueue OnException<TException>(this ITaskQueue taskQueue, [NotNull] Action<TException> handler)
			where TException : Exception
		{
			return new ExceptionTaskQueue<TException>(taskQueue, handler);
		}

		class ExceptionTaskQueue<TException> : ITaskQueue 
			where TException : Exception
		{
			readonly ITaskQueue taskQueue;
			readonly Action<TException> handler;

			public ExceptionTaskQueue([NotNull] ITaskQueue taskQueue, [NotNull] Action<TException> handler)
			{
				Check.NotNull(taskQueue, nameof(taskQueue));
				Check.NotNull(handler, nameof(handler));

				this.taskQueue = taskQueue;
				this.handler = handler;
			}

			public async Task<T> Enqueue<T>(Func<CancellationToken, Task<T>> taskFunc, CancellationToken cancellationToken)
			{
				try
				{
					return await taskQueue.Enqueue(taskFunc, cancellationToken).ConfigureAwait(false);
				}
				catch(TException exception)
				{
					// If the handler throws, its exception replaces the original one.
					handler(exception);
					// Rethrowing with a bare throw keeps the original stack trace, and the handler
					// cannot suppress the exception.
					throw;
				}
			}
		}
	}
}
