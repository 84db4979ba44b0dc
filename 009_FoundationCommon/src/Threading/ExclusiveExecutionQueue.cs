/*
 * An ExecutionQueue built with 1 as its base argument, optionally with a scheduler.
 */
using System.Threading.Tasks;

namespace Foundation.Common.Threading
{
	public class ExclusiveExecutionQueue : ExecutionQueue
	{
		public ExclusiveExecutionQueue()
			: base(1)
		{
		}

		public ExclusiveExecutionQueue(TaskScheduler scheduler)
			: base(1, scheduler)
		{
		}
	}
}
