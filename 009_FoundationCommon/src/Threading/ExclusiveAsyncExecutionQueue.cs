/*
 * An AsyncExecutionQueue built with 1 as its base argument, optionally with a scheduler.
 */
using System.Threading.Tasks;

namespace Foundation.Common.Threading
{
	public class ExclusiveAsyncExecutionQueue : AsyncExecutionQueue
	{
		public ExclusiveAsyncExecutionQueue()
			: base(1)
		{
		}

		public ExclusiveAsyncExecutionQueue(TaskScheduler scheduler)
			: base(1, scheduler)
		{
		}
	}
}
