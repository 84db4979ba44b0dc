using System.Threading;
using System.Threading.Tasks;

namespace Foundation.Common.Threading
{
	public static class WaitHandleExtensions
	{
		/// <summary>
		/// Completes with true once the handle is signalled; cancelling the token cancels the task.
		/// </summary>
		public static Task<bool> WaitOneAsync(this WaitHandle handle, CancellationToken cancellationToken)
		{
			var completion = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
			var registration = ThreadPool.RegisterWaitForSingleObject(handle, (state, timedOut) => completion.TrySetResult(!timedOut), null, Timeout.Infinite, true);
			var cancellation = cancellationToken.Register(() => completion.TrySetCanceled(cancellationToken));
			completion.Task.ContinueWith(_ =>
			{
				registration.Unregister(null);
				cancellation.Dispose();
			}, TaskScheduler.Default);
			return completion.Task;
		}
	}
}
