/*
 * Runs caller-supplied delegates through one dataflow ActionBlock and lets each caller await its
 * own delegate. Each ScheduleAndWait overload wraps the delegate and its arguments in a work item,
 * posts it to the block, and awaits that item's completion task. The block calls Execute on each
 * item within the configured degree of parallelism, and optionally on a given scheduler. A work
 * item runs its delegate, then completes its task. On failure it logs the exception first and
 * stores it in the task, so the awaiting caller sees the failure and the block does not fault.
 */
using System;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;

using Foundation.Annotations;

using JetBrains.Annotations;

using NLog;


namespace Foundation.Common.Threading;


/// <summary>
///     Представляет очередь на выполнение задач.
///     Задачи, поступившие в очередь, выполняются в порядке поступления
///     с заданной в конструкторе степенью параллелизма.
/// </summary>
public class AwaitableExecutionQueue
{
    /// <summary>
    /// Same value as the dataflow options' unbounded setting; passing it as the degree removes the
    /// concurrency limit.
    /// </summary>
    public const Int32 Unbounded = -1;
    private static readonly ILogger   logger = LogManager.GetCurrentClassLogger();
    /// <summary>
    /// One block is shared by all overloads. Items start in the order they are accepted, but with a
    /// degree above 1 they may run and finish concurrently.
    /// </summary>
    private readonly        ActionBlock<IExecutable> mSequenceEvents;

    /// <summary>
    /// The degree goes straight into the dataflow options, which reject 0 and values below
    /// Unbounded; a degree of 1 makes execution strictly one at a time.
    /// </summary>
    public AwaitableExecutionQueue(Int32 maxDegreeOfParallelism)
    {
        mSequenceEvents = new ActionBlock<IExecutable>(action: Execute, new ExecutionDataflowBlockOptions {MaxDegreeOfParallelism = maxDegreeOfParallelism});
    }


    public AwaitableExecutionQueue(Int32 maxDegreeOfParallelism, TaskScheduler scheduler)
    {
        Check.NotNull(value: scheduler, nameof(scheduler));
        // Items run on the given scheduler instead of the default one.
        mSequenceEvents = new ActionBlock<IExecutable>(action: Execute, new ExecutionDataflowBlockOptions
                                                                           {MaxDegreeOfParallelism = maxDegreeOfParallelism, TaskScheduler = scheduler});
    }


    [ItemCanBeNull]
    public async Task ScheduleAndWait(Action operation)
    {
        Check.NotNull(operation, nameof(operation));
        await ContextEx.SwitchToThreadPool(false);
        var workitem = new ActionWorkItem(operation);

        // SendAsync returns false when the block declines the item. The method then returns
        // normally without the operation having run.
        if (await mSequenceEvents.SendAsync(workitem))
        {
            // Awaiting this task rethrows any exception the operation threw, because Execute
            // stores it there.
            await workitem.Completion;
        }
    }


    /// <summary>
    /// Same flow as the parameterless overload; the argument value is captured in the work item
    /// when this call is made.
    /// </summary>
    [ItemCanBeNull]
    public async Task ScheduleAndWait<T>(Action<T> operation, T arg)
    {
        Check.NotNull(operation, nameof(operation));
        await ContextEx.SwitchToThreadPool(false);
        var workitem = new ActionWorkItem<T>(operation, arg);

        if (await mSequenceEvents.SendAsync(workitem))
        {
            await workitem.Completion;
        }
    }


    [ItemCanBeNull]
    public async Task ScheduleAndWait<T1, T2>(Action<T1, T2> operation, T1 arg1, T2 arg2)
    {
        Check.NotNull(operation, nameof(operation));
        await ContextEx.SwitchToThreadPool(false);
        var workitem = new ActionWorkItem<T1, T2>(operation, arg1, arg2);

        if (await mSequenceEvents.SendAsync(workitem))
        {
            await workitem.Completion;
        }
    }


    [ItemCanBeNull]
    public async Task ScheduleAndWait<T1, T2, T3>(Action<T1, T2, T3> operation, T1 arg1, T2 arg2, T3 arg3)
    {
        Check.NotNull(operation, nameof(operation));
        await ContextEx.SwitchToThreadPool(false);
        var workitem = new ActionWorkItem<T1, T2, T3>
                           (operation, arg1, arg2, arg3);

        if (await mSequenceEvents.SendAsync(workitem))
        {
            await workitem.Completion;
        }
    }


    /// <summary>
    /// The block calls this for each accepted item. Work items catch their own exceptions, so an
    /// operation that throws does not stop later items.
    /// </summary>
    private void Execute(IExecutable pExecutable) => pExecutable.Execute();


    #region ActionWorkItem
    private class ActionWorkItem : IExecutable
    {
        /// <summary>
        /// Asynchronous continuations keep the awaiting caller's code from running inline on the
        /// block's worker, where it would hold a parallelism slot.
        /// </summary>
        private readonly TaskCompletionSource<Void> mCompletionSource = new TaskCompletionSource<Void>(TaskCreationOptions.RunContinuationsAsynchronously);
        private readonly Action                     mOperation;


        public ActionWorkItem(Action operation)
        {
            mOperation = Check.NotNull(operation, nameof(operation));
        }


        public Task Completion => mCompletionSource.Task;


        public void Execute()
        {
            try
            {
                mOperation();
                // Completion is signalled only after the operation returns, so the caller resumes
                // once the work is done.
                mCompletionSource.TrySetResult(default);
            }
            catch (Exception exception)
            {
                // The exception is logged with the delegate's method name before it is handed to
                // the awaiting caller.
                logger.Error(exception: exception, message: Resources.AwaitableExecutionQueueError, mOperation.Method.Name);
                mCompletionSource.TrySetException(exception);
            }
        }
    }
    #endregion


    #region ActionWorkItem<T>
    /// <summary>
    /// Same pattern as ActionWorkItem, with one stored argument passed to the delegate.
    /// </summary>
    private class ActionWorkItem<T> : IExecutable
    {
        private readonly TaskCompletionSource<Void> mCompletionSource = new TaskCompletionSource<Void>(TaskCreationOptions.RunContinuationsAsynchronously);
        private readonly Action<T>                  mOperation;
        private readonly T                          mParam;


        public ActionWorkItem(Action<T> operation, T param)
        {
            mOperation = Check.NotNull(operation, nameof(operation));
            mParam = param;
        }


        public Task Completion => mCompletionSource.Task;


        public void Execute()
        {
            try
            {
                mOperation(mParam);
                mCompletionSource.TrySetResult(default);
            }
            catch (Exception exception)
            {
                logger.Error(exception: exception, message: Resources.AwaitableExecutionQueueError, mOperation.Method.Name);
                mCompletionSource.TrySetException(exception);
            }
        }
    }
    #endregion


    #region ActionWorkItem<T1, T2>
    /// <summary>
    /// Same pattern, with two stored arguments passed in order.
    /// </summary>
    private class ActionWorkItem<T1, T2> : IExecutable
    {
        private readonly TaskCompletionSource<Void> mCompletionSource = new TaskCompletionSource<Void>(TaskCreationOptions.RunContinuationsAsynchronously);
        private readonly Action<T1, T2>             mOperation;
        private readonly T1                         mParam1;
        private readonly T2                         mParam2;


        public ActionWorkItem(Action<T1, T2> operation, T1 param1, T2 param2)
        {
            mOperation = Check.NotNull(operation, nameof(operation));
            mParam1 = param1;
            mParam2 = param2;
        }


        public Task Completion => mCompletionSource.Task;


        public void Execute()
        {
            try
            {
                mOperation(mParam1, mParam2);
                mCompletionSource.TrySetResult(default);
            }
            catch (Exception exception)
            {
                logger.Error(exception: exception, message: Resources.AwaitableExecutionQueueError, mOperation.Method.Name);
                mCompletionSource.TrySetException(exception);
            }
        }
    }
    #endregion


    #region ActionWorkItem<T1, T2, T3>
    /// <summary>
    /// Same pattern, with three stored arguments passed in order.
    /// </summary>
    private class ActionWorkItem<T1, T2, T3> : IExecutable
    {
        private readonly TaskCompletionSource<Void> mCompletionSource = new TaskCompletionSource<Void>(TaskCreationOptions.RunContinuationsAsynchronously);
        private readonly Action<T1, T2, T3>         mOperation;
        private readonly T1                         mParam1;
        private readonly T2                         mParam2;
        private readonly T3                         mParam3;


        public ActionWorkItem(Action<T1, T2, T3> operation, T1 param1, T2 param2, T3 param3)
        {
            mOperation = Check.NotNull(operation, nameof(operation));
            mParam1 = param1;
            mParam2 = param2;
            mParam3 = param3;
        }


        public Task Completion => mCompletionSource.Task;


        public void Execute()
        {
            try
            {
                mOperation(mParam1, mParam2, mParam3);
                mCompletionSource.TrySetResult(default);
            }
            catch (Exception exception)
            {
                logger.Error(exception: exception, message: Resources.AwaitableExecutionQueueError, mOperation.Method.Name);
                mCompletionSource.TrySetException(exception);
            }
        }
    }
    #endregion
}
