/*
 * Runs queued work items through one shared dataflow ActionBlock. Each Schedule overload checks
 * its argument for null and awaits ContextEx.SwitchToThreadPool(false). It then sends an
 * IExecutable to the block. Plain actions and actions with one to three arguments are first
 * wrapped in private ActionWrapper classes. The block calls Execute on each item, running at most
 * the configured number at once, and a wrapper logs anything its action throws.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;
using Foundation.Annotations;
using NLog;
using static Foundation.Diagnostics.Trace;

namespace Foundation.Common.Threading
{
    // Only Action is supported since using delegates incurs a lot of memory allocations which affects GC heavily
    public class ExecutionQueue
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The one block every Schedule overload posts to; its delegate only calls Execute, so each
        /// item's own code decides what a failure does.
        /// </summary>
        private readonly ActionBlock<IExecutable> ActionBlock;

        /// <summary>
        /// Passing this as the degree of parallelism lets the block run as many items at once as
        /// its scheduler allows.
        /// </summary>
        public const int Unbounded = DataflowBlockOptions.Unbounded;

        public ExecutionQueue()
            : this(Unbounded)
        { }

        /// <summary>
        /// With a value of 1 the items run one at a time in the order they were accepted.
        /// ExecutionDataflowBlockOptions rejects zero and negative values other than Unbounded with
        /// an ArgumentOutOfRangeException.
        /// </summary>
        public ExecutionQueue(int maxDegreeOfParallelism)
        {
            ExecutionDataflowBlockOptions options = new ExecutionDataflowBlockOptions
            {
                MaxDegreeOfParallelism = maxDegreeOfParallelism,
            };

            ActionBlock = new ActionBlock<IExecutable>(executable => executable.Execute(), options);
        }

        /// <summary>
        /// Same as above, but the block's tasks run on the given scheduler, which must not be null.
        /// </summary>
        public ExecutionQueue(int maxDegreeOfParallelism, TaskScheduler scheduler)
        {
            scheduler.NotNull(nameof(scheduler));

            ExecutionDataflowBlockOptions options = new ExecutionDataflowBlockOptions
            {
                MaxDegreeOfParallelism = maxDegreeOfParallelism,
                TaskScheduler = scheduler,
            };

            ActionBlock = new ActionBlock<IExecutable>(executable => executable.Execute(), options);
        }

        /// <summary>
        /// The result is SendAsync's answer: true once the block has accepted the item, false if it
        /// declined it. Completion means the item is queued, not that it has run.
        /// </summary>
        public async Task<bool> Schedule(IExecutable executable)
        {
            executable.NotNull(nameof(executable));

            await ContextEx.SwitchToThreadPool(false);

            return await ActionBlock.SendAsync(executable);
        }

        /// <summary>
        /// The action is wrapped so it fits the block's IExecutable item type.
        /// </summary>
        public async Task<bool> Schedule(Action operation)
        {
            operation.NotNull(nameof(operation));

            await ContextEx.SwitchToThreadPool(false);

            return await ActionBlock.SendAsync(new ActionWrapper(operation));
        }

        /// <summary>
        /// The argument is stored in the wrapper when this is called, and the action gets that
        /// stored value when it runs later.
        /// </summary>
        public async Task<bool> Schedule<T>(Action<T> operation, T arg)
        {
            operation.NotNull(nameof(operation));

            await ContextEx.SwitchToThreadPool(false);

            return await ActionBlock.SendAsync(new ActionWrapper<T>(operation, arg));
        }

        public async Task<bool> Schedule<T1, T2>(Action<T1, T2> operation, T1 arg1, T2 arg2)
        {
            operation.NotNull(nameof(operation));

            await ContextEx.SwitchToThreadPool(false);

            return await ActionBlock.SendAsync(new ActionWrapper<T1, T2>(operation, arg1, arg2));
        }

        public async Task<bool> Schedule<T1, T2, T3>(Action<T1, T2, T3> operation, T1 arg1, T2 arg2, T3 arg3)
        {
            operation.NotNull(nameof(operation));

            await ContextEx.SwitchToThreadPool(false);

            return await ActionBlock.SendAsync(new ActionWrapper<T1, T2, T3>(operation, arg1, arg2, arg3));
        }

        /// <summary>
        /// These wrappers hold an action and its arguments in fields and call it from Execute.
        /// </summary>
        private class ActionWrapper : IExecutable
        {
            private readonly Action Operation;

            public ActionWrapper(Action operation)
            {
                Operation = operation.NotNull(nameof(operation));
            }

            public void Execute()
            {
                // The catch keeps an action's exception out of the block. An ActionBlock faults on
                // an unhandled exception from its delegate and then declines every later item.
                try
                {
                    Operation();
                }
                catch (Exception e)
                {
                    // Logs the exception with the failing method's name as the message argument;
                    // nothing is rethrown, so the caller never sees the failure.
                    Logger.Error(e, Message(nameof(ActionWrapper), nameof(Execute)), Operation.Method.Name);
                }
            }
        }

        private class ActionWrapper<T> : IExecutable
        {
            private readonly Action<T> Operation;
            private readonly T Arg;

            public ActionWrapper(Action<T> operation, T arg)
            {
                Operation = operation.NotNull(nameof(operation));
                Arg = arg;
            }

            public void Execute()
            {
                try
                {
                    Operation(Arg);
                }
                catch (Exception e)
                {
                    // Same logging as the non-generic wrapper, with this wrapper's type name in
                    // the message.
                    Logger.Error(e, Message(nameof(ActionWrapper<T>), nameof(Execute)), Operation.Method.Name);
                }
            }
        }

        private class ActionWrapper<T1, T2> : IExecutable
        {
            private readonly Action<T1, T2> Operation;
            private readonly T1 Arg1;
            private readonly T2 Arg2;

            public ActionWrapper(Action<T1, T2> operation, T1 arg1, T2 arg2)
            {
                Operation = operation.NotNull(nameof(operation));
                Arg1 = arg1;
                Arg2 = arg2;
            }

            public void Execute()
            {
                try
                {
                    // Both arguments are the values that were passed to Schedule.
                    Operation(Arg1, Arg2);
                }
                catch (Exception e)
                {
                    Logger.Error(e, Message(nameof(ActionWrapper<T1, T2>), nameof(Execute)), Operation.Method.Name);
                }
            }
        }

        private class ActionWrapper<T1, T2, T3> : IExecutable
        {
            private readonly Action<T1, T2, T3> Operation;
            private readonly T1 Arg1;
            private readonly T2 Arg2;
            private readonly T3 Arg3;

            public ActionWrapper(Action<T1, T2, T3> operation, T1 arg1, T2 arg2, T3 arg3)
            {
                Operation = operation.NotNull(nameof(operation));
                Arg1 = arg1;
                Arg2 = arg2;
                Arg3 = arg3;
            }

            public void Execute()
            {
                try
                {
                    // All three arguments are the values that were passed to Schedule.
                    Operation(Arg1, Arg2, Arg3);
                }
                catch (Exception e)
                {
                    Logger.Error(e, Message(nameof(ActionWrapper<T1, T2, T3>), nameof(Execute)), Operation.Method.Name);
                }
            }
        }
    }
}
