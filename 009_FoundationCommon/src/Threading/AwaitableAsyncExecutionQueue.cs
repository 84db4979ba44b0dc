using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;
using Foundation.Annotations;
using NLog;

namespace Foundation.Common.Threading
{
    /// <summary>
    ///     Task queue for scheduling asynchronous work (<code>Func&lt;CancellationToken, Task&gt;</code>) 
    ///     to scheduled ThreadPool tasks.
    /// 
    ///     Methods are provided for awaiting the work itself or for awaiting just the queuing of the work.
    /// </summary>
    public class AwaitableAsyncExecutionQueue
    {
        /// <summary>
        /// Wraps a parameterless job so its outcome reaches the caller through Completion. Execute
        /// catches every exception, so the ActionBlock never sees a failing item and keeps
        /// accepting work after a job throws.
        /// </summary>
        private class AwaitableAsyncExecutionOperation : IAsyncExecutable
        {
            private readonly Func<Task> _operation;
            private readonly TaskCompletionSource<Void> _taskCompletionSource;

            public AwaitableAsyncExecutionOperation(Func<Task> operation)
            {
                // RunContinuationsAsynchronously stops the awaiting caller's continuation from
                // running inline inside Execute. Without it, caller code would run on the block's
                // worker and hold a parallelism slot until that code yields.
                _taskCompletionSource = new TaskCompletionSource<Void>(TaskCreationOptions.RunContinuationsAsynchronously);
                // The TaskCompletionSource is created first, but a null operation still throws
                // here, before the wrapper is ever queued.
                _operation = Check.NotNull(operation, nameof(operation));
            }

            public Task Completion
            {
                get { return _taskCompletionSource.Task; }
            }

            /// <summary>
            /// This task only finishes after Completion has been set, so the block counts the job
            /// as running until its result or exception is published.
            /// </summary>
            public async Task Execute()
            {
                try
                {
                    await _operation();
                    // TrySet is used instead of Set, so a completion source that is already
                    // settled is left unchanged instead of throwing inside the block.
                    _taskCompletionSource.TrySetResult(Void.Value);
                }
                catch (Exception exception)
                {
                    // The failure is logged here and also handed to the caller, so it is recorded
                    // even if nobody awaits Completion.
                    _log.Error(exception, "Asynchronous thread queue operation faulted. Operation: {0}...", _operation.Method.Name);
                    _taskCompletionSource.TrySetException(exception);
                }
            }
        }

        /// <summary>
        /// Same contract as the parameterless wrapper. The argument is stored when the job is
        /// queued and passed unchanged when the job runs.
        /// </summary>
        private class AwaitableAsyncExecutionOneArgOperation<TArg> : IAsyncExecutable
        {
            private readonly Func<TArg, Task> _operation;
            private readonly TArg _arg;
            private readonly TaskCompletionSource<Void> _taskCompletionSource;

            public AwaitableAsyncExecutionOneArgOperation(Func<TArg, Task> operation, TArg arg)
            {
                _taskCompletionSource = new TaskCompletionSource<Void>(TaskCreationOptions.RunContinuationsAsynchronously);
                _operation = Check.NotNull(operation, nameof(operation));
                _arg = arg;
            }

            public Task Completion
            {
                get { return _taskCompletionSource.Task; }
            }

            public async Task Execute()
            {
                try
                {
                    await _operation(_arg);
                    _taskCompletionSource.TrySetResult(Void.Value);
                }
                catch (Exception exception)
                {
                    _log.Error(exception, "Asynchronous thread queue operation faulted. Operation: {0}...", _operation.Method.Name);
                    _taskCompletionSource.TrySetException(exception);
                }
            }
        }

        /// <summary>
        /// Same contract as the one-argument wrapper, for two stored arguments.
        /// </summary>
        private class AwaitableAsyncExecutionTwoArgOperation<TArg1, TArg2> : IAsyncExecutable
        {
            private readonly Func<TArg1, TArg2, Task> _operation;
            private readonly TArg1 _arg1;
            private readonly TArg2 _arg2;
            private readonly TaskCompletionSource<Void> _taskCompletionSource;

            public AwaitableAsyncExecutionTwoArgOperation(Func<TArg1, TArg2, Task> operation, TArg1 arg1, TArg2 arg2)
            {
                _taskCompletionSource = new TaskCompletionSource<Void>(TaskCreationOptions.RunContinuationsAsynchronously);
                _operation = Check.NotNull(operation, nameof(operation));
                _arg1 = arg1;
                _arg2 = arg2;
            }

            public Task Completion
            {
                get { return _taskCompletionSource.Task; }
            }

            public async Task Execute()
            {
                try
                {
                    await _operation(_arg1, _arg2);
                    _taskCompletionSource.TrySetResult(Void.Value);
                }
                catch (Exception exception)
                {
                    _log.Error(exception, "Asynchronous thread queue operation faulted. Operation: {0}...", _operation.Method.Name);
                    _taskCompletionSource.TrySetException(exception);
                }
            }
        }

        /// <summary>
        /// Same contract as the one-argument wrapper, for three stored arguments.
        /// </summary>
        private class AwaitableAsyncExecutionThreeArgOperation<TArg1, TArg2, TArg3> : IAsyncExecutable
        {
            private readonly Func<TArg1, TArg2, TArg3, Task> _operation;
            private readonly TArg1 _arg1;
            private readonly TArg2 _arg2;
            private readonly TArg3 _arg3;
            private readonly TaskCompletionSource<Void> _taskCompletionSource;

            public AwaitableAsyncExecutionThreeArgOperation(Func<TArg1, TArg2, TArg3, Task> operation, TArg1 arg1, TArg2 arg2, TArg3 arg3)
            {
                _taskCompletionSource = new TaskCompletionSource<Void>(TaskCreationOptions.RunContinuationsAsynchronously);
                _operation = Check.NotNull(operation, nameof(operation));
                _arg1 = arg1;
                _arg2 = arg2;
                _arg3 = arg3;
            }

            public Task Completion
            {
                get { return _taskCompletionSource.Task; }
            }

            public async Task Execute()
            {
                try
                {
                    await _operation(_arg1, _arg2, _arg3);
                    _taskCompletionSource.TrySetResult(Void.Value);
                }
                catch (Exception exception)
                {
                    _log.Error(exception, "Asynchronous thread queue operation faulted. Operation: {0}...", _operation.Method.Name);
                    _taskCompletionSource.TrySetException(exception);
                }
            }
        }

        /// <summary>
        /// Result-returning form. Completion carries the operation's value instead of Void.Value.
        /// </summary>
        private class AwaitableAsyncExecutionOperation<TResult> : IAsyncExecutable
        {
            private readonly Func<Task<TResult>> _operation;
            private readonly TaskCompletionSource<TResult> _taskCompletionSource;

            public AwaitableAsyncExecutionOperation(Func<Task<TResult>> operation)
            {
                _taskCompletionSource = new TaskCompletionSource<TResult>(TaskCreationOptions.RunContinuationsAsynchronously);
                _operation = Check.NotNull(operation, nameof(operation));
            }

            public Task<TResult> Completion
            {
                get { return _taskCompletionSource.Task; }
            }

            public async Task Execute()
            {
                try
                {
                    TResult result = await _operation();
                    _taskCompletionSource.TrySetResult(result);
                }
                catch (Exception exception)
                {
                    _log.Error(exception, "Asynchronous thread queue operation faulted. Operation: {0}...", _operation.Method.Name);
                    _taskCompletionSource.TrySetException(exception);
                }
            }
        }

        /// <summary>
        /// Result-returning form with one stored argument.
        /// </summary>
        private class AwaitableAsyncExecutionOneArgOperation<TArg, TResult> : IAsyncExecutable
        {
            private readonly Func<TArg, Task<TResult>> _operation;
            private readonly TArg _arg;
            private readonly TaskCompletionSource<TResult> _taskCompletionSource;

            public AwaitableAsyncExecutionOneArgOperation(Func<TArg, Task<TResult>> operation, TArg arg)
            {
                _taskCompletionSource = new TaskCompletionSource<TResult>(TaskCreationOptions.RunContinuationsAsynchronously);
                _operation = Check.NotNull(operation, nameof(operation));
                _arg = arg;
            }

            public Task<TResult> Completion
            {
                get { return _taskCompletionSource.Task; }
            }

            public async Task Execute()
            {
                try
                {
                    TResult result = await _operation(_arg);
                    _taskCompletionSource.TrySetResult(result);
                }
                catch (Exception exception)
                {
                    _log.Error(exception, "Asynchronous thread queue operation faulted. Operation: {0}...", _operation.Method.Name);
                    _taskCompletionSource.TrySetException(exception);
                }
            }
        }

        /// <summary>
        /// Result-returning form with two stored arguments.
        /// </summary>
        private class AwaitableAsyncExecutionTwoArgOperation<TArg1, TArg2, TResult> : IAsyncExecutable
        {
            private readonly Func<TArg1, TArg2, Task<TResult>> _operation;
            private readonly TArg1 _arg1;
            private readonly TArg2 _arg2;
            private readonly TaskCompletionSource<TResult> _taskCompletionSource;

            public AwaitableAsyncExecutionTwoArgOperation(Func<TArg1, TArg2, Task<TResult>> operation, TArg1 arg1, TArg2 arg2)
            {
                _taskCompletionSource = new TaskCompletionSource<TResult>(TaskCreationOptions.RunContinuationsAsynchronously);
                _operation = Check.NotNull(operation, nameof(operation));
                _arg1 = arg1;
                _arg2 = arg2;
            }

            public Task<TResult> Completion
            {
                get { return _taskCompletionSource.Task; }
            }

            public async Task Execute()
            {
                try
                {
                    TResult result = await _operation(_arg1, _arg2);
                    _taskCompletionSource.TrySetResult(result);
                }
                catch (Exception exception)
                {
                    _log.Error(exception, "Asynchronous thread queue operation faulted. Operation: {0}...", _operation.Method.Name);
                    _taskCompletionSource.TrySetException(exception);
                }
            }
        }

        /// <summary>
        /// Result-returning form with three stored arguments.
        /// </summary>
        private class AwaitableAsyncExecutionThreeArgOperation<TArg1, TArg2, TArg3, TResult> : IAsyncExecutable
        {
            private readonly Func<TArg1, TArg2, TArg3, Task<TResult>> _operation;
            private readonly TArg1 _arg1;
            private readonly TArg2 _arg2;
            private readonly TArg3 _arg3;
            private readonly TaskCompletionSource<TResult> _taskCompletionSource;

            public AwaitableAsyncExecutionThreeArgOperation(Func<TArg1, TArg2, TArg3, Task<TResult>> operation, TArg1 arg1, TArg2 arg2, TArg3 arg3)
            {
                _taskCompletionSource = new TaskCompletionSource<TResult>(TaskCreationOptions.RunContinuationsAsynchronously);
                _operation = Check.NotNull(operation, nameof(operation));
                _arg1 = arg1;
                _arg2 = arg2;
                _arg3 = arg3;
            }

            public Task<TResult> Completion
            {
                get { return _taskCompletionSource.Task; }
            }

            public async Task Execute()
            {
                try
                {
                    TResult result = await _operation(_arg1, _arg2, _arg3);
                    _taskCompletionSource.TrySetResult(result);
                }
                catch (Exception exception)
                {
                    _log.Error(exception, "Asynchronous thread queue operation faulted. Operation: {0}...", _operation.Method.Name);
                    _taskCompletionSource.TrySetException(exception);
                }
            }
        }

        /// <summary>
        /// Cancellable form. The token given at scheduling is kept and passed to the operation when
        /// it runs, so cancelling after the job is queued still reaches it.
        /// </summary>
        private class AwaitableAsyncExecutionCancellableOperation : IAsyncExecutable
        {
            private readonly Func<CancellationToken, Task> _operation;
            private readonly CancellationToken _token;
            private readonly TaskCompletionSource<Void> _taskCompletionSource;

            public AwaitableAsyncExecutionCancellableOperation(Func<CancellationToken, Task> operation, CancellationToken token)
            {
                _taskCompletionSource = new TaskCompletionSource<Void>(TaskCreationOptions.RunContinuationsAsynchronously);
                _operation = Check.NotNull(operation, nameof(operation));
                _token = token;
            }

            public Task Completion
            {
                get { return _taskCompletionSource.Task; }
            }

            public async Task Execute()
            {
                try
                {
                    await _operation(_token);
                    _taskCompletionSource.TrySetResult(Void.Value);
                }
                catch (OperationCanceledException exception) when (exception.CancellationToken == _token)
                {
                    _log.Info(CultureInfo.InvariantCulture, "Task cancelled while executing: {0}.", _operation.Method.Name);
                    // The cancellation is stored as an exception, so Completion ends Faulted
                    // rather than Canceled. Awaiting it still rethrows the
                    // OperationCanceledException, but code that checks IsCanceled will see false.
                    _taskCompletionSource.TrySetException(exception);               
                }
                catch (Exception exception)
                {
                    _log.Error(exception, "Asynchronous thread queue operation faulted. Operation: {0}...", _operation.Method.Name);
                    _taskCompletionSource.TrySetException(exception);
                }
            }
        }

        /// <summary>
        /// Result-returning cancellable form. It handles cancellation the same way as the form
        /// without a result.
        /// </summary>
        private class AwaitableAsyncExecutionCancellableOperation<TResult> : IAsyncExecutable
        {
            private readonly Func<CancellationToken, Task<TResult>> _operation;
            private readonly CancellationToken _token;
            private readonly TaskCompletionSource<TResult> _taskCompletionSource;

            public AwaitableAsyncExecutionCancellableOperation(Func<CancellationToken, Task<TResult>> operation, CancellationToken token)
            {
                _taskCompletionSource = new TaskCompletionSource<TResult>(TaskCreationOptions.RunContinuationsAsynchronously);
                _operation = Check.NotNull(operation, nameof(operation));
                _token = token;
            }

            public Task<TResult> Completion
            {
                get { return _taskCompletionSource.Task; }
            }

            public async Task Execute()
            {
                try
                {
                    TResult result = await _operation(_token);
                    _taskCompletionSource.TrySetResult(result);
                }
                catch (OperationCanceledException exception) when (exception.CancellationToken == _token)
                {
                    _log.Info(CultureInfo.InvariantCulture, "Task cancelled while executing: {0}.", _operation.Method.Name);
                    _taskCompletionSource.TrySetException(exception);               
                }
                catch (Exception exception)
                {
                    _log.Error(exception, "Asynchronous thread queue operation faulted. Operation: {0}...", _operation.Method.Name);
                    _taskCompletionSource.TrySetException(exception);
                }
            }
        }

        /// <summary>
        /// Cancellable form with one stored argument and a result.
        /// </summary>
        private class AwaitableAsyncExecutionCancellableOneArgOperation<TArg, TResult> : IAsyncExecutable
        {
            private readonly Func<TArg, CancellationToken, Task<TResult>> _operation;
            private readonly TArg _arg;
            private readonly CancellationToken _token;
            private readonly TaskCompletionSource<TResult> _taskCompletionSource;

            public AwaitableAsyncExecutionCancellableOneArgOperation(Func<TArg, CancellationToken, Task<TResult>> operation, TArg arg, CancellationToken token)
            {
                _taskCompletionSource = new TaskCompletionSource<TResult>(TaskCreationOptions.RunContinuationsAsynchronously);
                _operation = Check.NotNull(operation, nameof(operation));
                _arg = arg;
                _token = token;
            }

            public Task<TResult> Completion
            {
                get { return _taskCompletionSource.Task; }
            }

            public async Task Execute()
            {
                try
                {
                    TResult result = await _operation(_arg, _token);
                    _taskCompletionSource.TrySetResult(result);
                }
                catch (OperationCanceledException exception) when (exception.CancellationToken == _token)
                {
                    _log.Info(CultureInfo.InvariantCulture, "Task cancelled while executing: {0}.", _operation.Method.Name);
                    _taskCompletionSource.TrySetException(exception);               
                }
                catch (Exception exception)
                {
                    _log.Error(exception, "Asynchronous thread queue operation faulted. Operation: {0}...", _operation.Method.Name);
                    _taskCompletionSource.TrySetException(exception);
                }
            }
        }

        /// <summary>
        /// Cancellable form with one stored argument and no result.
        /// </summary>
        private class AwaitableAsyncExecutionCancellableOneArgOperation<TArg> : IAsyncExecutable
        {
            private readonly Func<TArg, CancellationToken, Task> _operation;
            private readonly TArg _arg;
            private readonly CancellationToken _token;
            private readonly TaskCompletionSource<Void> _taskCompletionSource;

            public AwaitableAsyncExecutionCancellableOneArgOperation(Func<TArg, CancellationToken, Task> operation, TArg arg, CancellationToken token)
            {
                _taskCompletionSource = new TaskCompletionSource<Void>(TaskCreationOptions.RunContinuationsAsynchronously);
                _operation = Check.NotNull(operation, nameof(operation));
                _arg = arg;
                _token = token;
            }

            public Task Completion
            {
                get { return _taskCompletionSource.Task; }
            }

            public async Task Execute()
            {
                try
                {
                    await _operation(_arg, _token);
                    _taskCompletionSource.TrySetResult(Void.Value);
                }
                catch (OperationCanceledException exception) when (exception.CancellationToken == _token)
                {
                    _log.Info(CultureInfo.InvariantCulture, "Task cancelled while executing: {0}.", _operation.Method.Name);
                    _taskCompletionSource.TrySetException(exception);               
                }
                catch (Exception exception)
                {
                    _log.Error(exception, "Asynchronous thread queue operation faulted. Operation: {0}...", _operation.Method.Name);
                    _taskCompletionSource.TrySetException(exception);
                }
            }
        }

        /// <summary>
        /// Cancellable form with two stored arguments and a result.
        /// </summary>
        private class AwaitableAsyncExecutionCancellableTwoArgOperation<TArg1, TArg2, TResult> : IAsyncExecutable
        {
            private readonly Func<TArg1, TArg2, CancellationToken, Task<TResult>> _operation;
            private readonly TArg1 _arg1;
            private readonly TArg2 _arg2;
            private readonly CancellationToken _token;
            private readonly TaskCompletionSource<TResult> _taskCompletionSource;

            public AwaitableAsyncExecutionCancellableTwoArgOperation(Func<TArg1, TArg2, CancellationToken, Task<TResult>> operation, TArg1 arg1, TArg2 arg2, CancellationToken token)
            {
                _taskCompletionSource = new TaskCompletionSource<TResult>(TaskCreationOptions.RunContinuationsAsynchronously);
                _operation = Check.NotNull(operation, nameof(operation));
                _arg1 = arg1;
                _arg2 = arg2;
                _token = token;
            }

            public Task<TResult> Completion
            {
                get { return _taskCompletionSource.Task; }
            }

            public async Task Execute()
            {
                try
                {
                    TResult result = await _operation(_arg1, _arg2, _token);
                    _taskCompletionSource.TrySetResult(result);
                }
                catch (OperationCanceledException exception) when (exception.CancellationToken == _token)
                {
                    _log.Info(CultureInfo.InvariantCulture, "Task cancelled while executing: {0}.", _operation.Method.Name);
                    _taskCompletionSource.TrySetException(exception);               
                }
                catch (Exception exception)
                {
                    _log.Error(exception, "Asynchronous thread queue operation faulted. Operation: {0}...", _operation.Method.Name);
                    _taskCompletionSource.TrySetException(exception);
                }
            }
        }

        /// <summary>
        /// Cancellable form with three stored arguments and a result.
        /// </summary>
        private class AwaitableAsyncExecutionCancellableThreeArgOperation<TArg1, TArg2, TArg3, TResult> : IAsyncExecutable
        {
            private readonly Func<TArg1, TArg2, TArg3, CancellationToken, Task<TResult>> _operation;
            private readonly TArg1 _arg1;
            private readonly TArg2 _arg2;
            private readonly TArg3 _arg3;
            private readonly CancellationToken _token;
            private readonly TaskCompletionSource<TResult> _taskCompletionSource;

            public AwaitableAsyncExecutionCancellableThreeArgOperation(Func<TArg1, TArg2, TArg3, CancellationToken, Task<TResult>> operation, TArg1 arg1, TArg2 arg2, TArg3 arg3, CancellationToken token)
            {
                _taskCompletionSource = new TaskCompletionSource<TResult>(TaskCreationOptions.RunContinuationsAsynchronously);
                _operation = Check.NotNull(operation, nameof(operation));
                _arg1 = arg1;
                _arg2 = arg2;
                _arg3 = arg3;
                _token = token;
            }

            public Task<TResult> Completion
            {
                get { return _taskCompletionSource.Task; }
            }

            public async Task Execute()
            {
                try
                {
                    TResult result = await _operation(_arg1, _arg2, _arg3, _token);
                    _taskCompletionSource.TrySetResult(result);
                }
                catch (OperationCanceledException exception) when (exception.CancellationToken == _token)
                {
                    _log.Info(CultureInfo.InvariantCulture, "Task cancelled while executing: {0}.", _operation.Method.Name);
                    _taskCompletionSource.TrySetException(exception);               
                }
                catch (Exception exception)
                {
                    _log.Error(exception, "Asynchronous thread queue operation faulted. Operation: {0}...", _operation.Method.Name);
                    _taskCompletionSource.TrySetException(exception);
                }
            }
        }

        private static readonly ILogger _log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Has the same value as DataflowBlockOptions.Unbounded (-1). Passed as parallelism or
        /// capacity, it removes that limit.
        /// </summary>
        public const int Unbounded = -1;

        /// <summary>
        /// The single consumer of all queued jobs. Its options fix the parallelism and capacity for
        /// the lifetime of the queue.
        /// </summary>
        private readonly ActionBlock<IAsyncExecutable> _actionBlock;

        /// <summary>
        ///     Constructs an instance of the <see cref="AwaitableAsyncExecutionQueue"/> class.
        /// </summary>
        public AwaitableAsyncExecutionQueue() : this(Unbounded, Unbounded)
        {
        }

        /// <summary>
        ///     Constructs an instance of the <see cref="AwaitableAsyncExecutionQueue"/> class.
        /// </summary>
        public AwaitableAsyncExecutionQueue(int maxDegreeOfParallelism) : this(maxDegreeOfParallelism, Unbounded)
        {
        }

        /// <summary>
        ///     Constructs an instance of the <see cref="AwaitableAsyncExecutionQueue"/> class.
        /// </summary>
        public AwaitableAsyncExecutionQueue(int maxDegreeOfParallelism, int boundedCapacity)
        {
            // With a bounded capacity, SendAsync waits while the block is full instead of
            // rejecting the item. For example, with capacity 2 and parallelism 1, a third job
            // waits until one slot frees. Values other than -1 or positive numbers are rejected by
            // the options object.
            var blockOptions = new ExecutionDataflowBlockOptions { MaxDegreeOfParallelism = maxDegreeOfParallelism, BoundedCapacity = boundedCapacity };
            // The delegate returns the task from Execute, so the block treats an async job as
            // finished only when that task completes, not when Execute first yields. This is what
            // makes MaxDegreeOfParallelism limit jobs that are actually in flight.
            _actionBlock = new ActionBlock<IAsyncExecutable>(c => c.Execute(), blockOptions);
        }

        /// <summary>
        ///     Constructs an instance of the <see cref="AwaitableAsyncExecutionQueue"/> class. 
        ///     Work is executed on the given <see cref="TaskScheduler"/>.
        /// </summary>
        public AwaitableAsyncExecutionQueue(TaskScheduler scheduler) : this(Unbounded, Unbounded, scheduler)
        {
        }

        /// <summary>
        ///     Constructs an instance of the <see cref="AwaitableAsyncExecutionQueue"/> class. 
        ///     Work is executed on the given <see cref="TaskScheduler"/>.
        /// </summary>
        public AwaitableAsyncExecutionQueue(int maxDegreeOfParallelism, int boundedCapacity, TaskScheduler scheduler)
        {
            // Checked before the options are built, so a null scheduler fails here instead of
            // falling back to the default scheduler.
            Check.NotNull(scheduler, nameof(scheduler));

            // The scheduler only decides where Execute starts and where the block's own processing
            // runs. Continuations inside the job follow the job's own awaits.
            var blockOptions = new ExecutionDataflowBlockOptions { MaxDegreeOfParallelism = maxDegreeOfParallelism, BoundedCapacity = boundedCapacity, TaskScheduler = scheduler };
            _actionBlock = new ActionBlock<IAsyncExecutable>(c => c.Execute(), blockOptions);
        }

        /// <summary>
        ///     Schedules work and awaits its result. The method being called and work item should be a method of signature "<code>async Task</code>".
        ///     
        ///     The calling context is switched to an available background thread prior to scheduling in order to guarantee
        ///     that the scheduling thread is not blocked.
        /// </summary>
        public async Task ScheduleAndWait(Func<Task> operation, CancellationToken token)
        {
            Check.NotNull(operation, nameof(operation));
            // Moves off the caller's context before SendAsync. When the block is full, the wait
            // for capacity then happens on the thread pool and not on a UI or request thread.
            await ContextEx.SwitchToThreadPool(false);
            var asyncOperation = new AwaitableAsyncExecutionOperation(operation);
            // SendAsync returns false when the block declines the item, for example after it has
            // been completed. In that case the job never runs and this method returns without
            // error. If the token is cancelled while waiting for capacity, the awaited send throws
            // and the job is not queued.
            if (await _actionBlock.SendAsync(asyncOperation, token))
            {
                // The token here only covers queuing. This form passes nothing to the job, so a
                // running job cannot be cancelled through it.
                await asyncOperation.Completion;
            }
        }
        /// <summary>
        ///     Schedules work and awaits its result. The method being called and work item should be a method of signature "<code>async Task</code>".
        ///     
        ///     The calling context is switched to an available background thread prior to scheduling in order to guarantee
        ///     that the scheduling thread is not blocked.
        /// </summary>
        public async Task ScheduleAndWait<TArg>(Func<TArg, Task> operation, TArg arg, CancellationToken token)
        {
            Check.NotNull(operation, nameof(operation));
            await ContextEx.SwitchToThreadPool(false);
            var asyncOperation = new AwaitableAsyncExecutionOneArgOperation<TArg>(operation, arg);
            // The argument is captured in the wrapper when the job is queued, so later changes to
            // a reference-type argument's fields are still seen when the job runs.
            if (await _actionBlock.SendAsync(asyncOperation, token))
            {
                await asyncOperation.Completion;
            }
        }

        /// <summary>
        ///     Schedules work and awaits its result. The method being called and work item should be a method of signature "<code>async Task</code>".
        ///     
        ///     The calling context is switched to an available background thread prior to scheduling in order to guarantee
        ///     that the scheduling thread is not blocked.
        /// </summary>
        public async Task ScheduleAndWait<TArg1, TArg2>(Func<TArg1, TArg2, Task> operation, TArg1 arg1, TArg2 arg2, CancellationToken token)
        {
            Check.NotNull(operation, nameof(operation));
            await ContextEx.SwitchToThreadPool(false);
            var asyncOperation = new AwaitableAsyncExecutionTwoArgOperation<TArg1, TArg2>(operation, arg1, arg2);
            // Same queuing rules as the parameterless form: a false result means the job was never
            // accepted.
            if (await _actionBlock.SendAsync(asyncOperation, token))
            {
                await asyncOperation.Completion;
            }
        }

        /// <summary>
        ///     Schedules work and awaits its result. The method being called and work item should be a method of signature "<code>async Task</code>".
        ///     
        ///     The calling context is switched to an available background thread prior to scheduling in order to guarantee
        ///     that the scheduling thread is not blocked.
        /// </summary>
        public async Task<TResult> ScheduleAndWait<TResult>(Func<Task<TResult>> operation, CancellationToken token) where TResult : class
        {
            Check.NotNull(operation, nameof(operation));
            await ContextEx.SwitchToThreadPool(false);
            var asyncOperation = new AwaitableAsyncExecutionOperation<TResult>(operation);

            // A declined send returns null, so null means either "not queued" or "the operation
            // produced null"; callers cannot tell these apart.
            if (await _actionBlock.SendAsync(asyncOperation, token))
            {
                return await asyncOperation.Completion;
            }
            // Reached only when the block declined the item, never after a faulted job; a job's
            // failure is rethrown by the await above.
            return null;
        }

        /// <summary>
        ///     Schedules work and awaits its result. The method being called and work item should be a method of signature "<code>async Task</code>".
        ///     
        ///     The calling context is switched to an available background thread prior to scheduling in order to guarantee
        ///     that the scheduling thread is not blocked.
        /// </summary>
        public async Task<TResult> ScheduleAndWait<TArg, TResult>(Func<TArg, Task<TResult>> operation, TArg arg, CancellationToken token) where TResult : class
        {
            Check.NotNull(operation, nameof(operation));
            await ContextEx.SwitchToThreadPool(false);
            var asyncOperation = new AwaitableAsyncExecutionOneArgOperation<TArg, TResult>(operation, arg);

            // Same null-on-decline rule as the parameterless result form.
            if (await _actionBlock.SendAsync(asyncOperation, token))
            {
                return await asyncOperation.Completion;
            }
            return null;
        }

        /// <summary>
        ///     Schedules work and awaits its result. The method being called and work item should be a method of signature "<code>async Task</code>".
        ///     
        ///     The calling context is switched to an available background thread prior to scheduling in order to guarantee
        ///     that the scheduling thread is not blocked.
        /// </summary>
        public async Task<TResult> ScheduleAndWait<TArg1, TArg2, TResult>(Func<TArg1, TArg2, Task<TResult>> operation, TArg1 arg1, TArg2 arg2, CancellationToken token) where TResult : class
        {
            Check.NotNull(operation, nameof(operation));
            await ContextEx.SwitchToThreadPool(false);
            var asyncOperation = new AwaitableAsyncExecutionTwoArgOperation<TArg1, TArg2, TResult>(operation, arg1, arg2);

            // Same null-on-decline rule as the parameterless result form.
            if (await _actionBlock.SendAsync(asyncOperation, token))
            {
                return await asyncOperation.Completion;
            }
            return null;
        }

        /// <summary>
        ///     Schedules work and awaits its result. The method being called and work item should be a method of signature "<code>async Task</code>".
        ///     
        ///     The calling context is switched to an available background thread prior to scheduling in order to guarantee
        ///     that the scheduling thread is not blocked.
        /// </summary>
        public async Task<TResult> ScheduleAndWait<TArg1, TArg2, TArg3, TResult>(Func<TArg1, TArg2, TArg3, Task<TResult>> operation, TArg1 arg1, TArg2 arg2, TArg3 arg3, CancellationToken token) where TResult : class
        {
            Check.NotNull(operation, nameof(operation));
            await ContextEx.SwitchToThreadPool(false);
            var asyncOperation = new AwaitableAsyncExecutionThreeArgOperation<TArg1, TArg2, TArg3, TResult>(operation, arg1, arg2, arg3);

            // Same null-on-decline rule as the parameterless result form.
            if (await _actionBlock.SendAsync(asyncOperation, token))
            {
                return await asyncOperation.Completion;
            }
            return null;
        }

        /// <summary>
        ///     Schedules work and awaits its result. The method being called should be a method of signature "<code>async Task(CancellationToken)</code>"; 
        ///     the work item should be a method of signature "<code>async Task</code>".
        ///     
        ///     The calling context is switched to an available background thread prior to scheduling in order to guarantee
        ///     that the scheduling thread is not blocked.
        /// </summary>
        public async Task ScheduleAndWait(Func<CancellationToken, Task> operation, CancellationToken token)
        {
            Check.NotNull(operation, nameof(operation));
            await ContextEx.SwitchToThreadPool(false);
            // The same token controls both waiting for queue capacity and the running job.
            // Cancelling before acceptance stops the send; cancelling later reaches the operation.
            var asyncOperation = new AwaitableAsyncExecutionCancellableOperation(operation, token);

            if (await _actionBlock.SendAsync(asyncOperation, token))
            {
                // A job cancelled through this token rethrows its OperationCanceledException here,
                // after it has been logged at Info.
                await asyncOperation.Completion;
            }
        }

        /// <summary>
        ///     Schedules work and awaits its result. The method being called should be a method of signature "<code>async Task(CancellationToken)</code>"; 
        ///     the work item should be a method of signature "<code>async Task</code>".
        ///     
        ///     The calling context is switched to an available background thread prior to scheduling in order to guarantee
        ///     that the scheduling thread is not blocked.
        /// </summary>
        public async Task<TResult> ScheduleAndWait<TResult>(Func<CancellationToken, Task<TResult>> operation, CancellationToken token) where TResult : class
        {
            Check.NotNull(operation, nameof(operation));
            await ContextEx.SwitchToThreadPool(false);
            // Cancellation is the same as the form without a result. A declined send still returns
            // null rather than throwing.
            var asyncOperation = new AwaitableAsyncExecutionCancellableOperation<TResult>(operation, token);

            if (await _actionBlock.SendAsync(asyncOperation, token))
            {
                return await asyncOperation.Completion;
            }
            return null;
        }

        /// <summary>
        ///     Schedules work and awaits its result. The method being called should be a method of signature "<code>async Task(CancellationToken)</code>"; 
        ///     the work item should be a method of signature "<code>async Task</code>".
        ///     
        ///     The calling context is switched to an available background thread prior to scheduling in order to guarantee
        ///     that the scheduling thread is not blocked.
        /// </summary>
        public async Task<TResult> ScheduleAndWait<TArg, TResult>(Func<TArg, CancellationToken, Task<TResult>> operation, TArg arg, CancellationToken token) where TResult : class
        {
            Check.NotNull(operation, nameof(operation));
            await ContextEx.SwitchToThreadPool(false);
            // The argument and the token are both stored when the job is queued, and the same
            // token also limits the wait for capacity.
            var asyncOperation = new AwaitableAsyncExecutionCancellableOneArgOperation<TArg, TResult>(operation, arg, token);

            if (await _actionBlock.SendAsync(asyncOperation, token))
            {
                return await asyncOperation.Completion;
            }
            return null;
        }

        /// <summary>
        ///     Schedules work and awaits its result. The method being called should be a method of signature "<code>async Task(CancellationToken)</code>"; 
        ///     the work item should be a method of signature "<code>async Task</code>".
        ///     
        ///     The calling context is switched to an available background thread prior to scheduling in order to guarantee
        ///     that the scheduling thread is not blocked.
        /// </summary>
        public async Task ScheduleAndWait<TArg>(Func<TArg, CancellationToken, Task> operation, TArg arg, CancellationToken token)
        {
            Check.NotNull(operation, nameof(operation));
            await ContextEx.SwitchToThreadPool(false);
            var asyncOperation = new AwaitableAsyncExecutionCancellableOneArgOperation<TArg>(operation, arg, token);

            // A false send means the job was never queued, so Completion is not awaited and the
            // method completes normally.
            if (await _actionBlock.SendAsync(asyncOperation, token))
            {
                await asyncOperation.Completion;
            }
        }

        /// <summary>
        ///     Schedules work and awaits its result. The method being called should be a method of signature "<code>async Task(CancellationToken)</code>"; 
        ///     the work item should be a method of signature "<code>async Task</code>".
        ///     
        ///     The calling context is switched to an available background thread prior to scheduling in order to guarantee
        ///     that the scheduling thread is not blocked.
        /// </summary>
        public async Task<TResult> ScheduleAndWait<TArg1, TArg2, TResult>(Func<TArg1, TArg2, CancellationToken, Task<TResult>> operation, TArg1 arg1, TArg2 arg2, CancellationToken token) where TResult : class
        {
            Check.NotNull(operation, nameof(operation));
            await ContextEx.SwitchToThreadPool(false);
            var asyncOperation = new AwaitableAsyncExecutionCancellableTwoArgOperation<TArg1, TArg2, TResult>(operation, arg1, arg2, token);

            // Null is returned only when the block declines the job; cancellation and failure come
            // through as exceptions.
            if (await _actionBlock.SendAsync(asyncOperation, token))
            {
                return await asyncOperation.Completion;
            }
            return null;
        }

        /// <summary>
        ///     Schedules work and awaits its result. The method being called should be a method of signature "<code>async Task(CancellationToken)</code>"; 
        ///     the work item should be a method of signature "<code>async Task</code>".
        ///     
        ///     The calling context is switched to an available background thread prior to scheduling in order to guarantee
        ///     that the scheduling thread is not blocked.
        /// </summary>
        public async Task<TResult> ScheduleAndWait<TArg1, TArg2, TArg3, TResult>(Func<TArg1, TArg2, TArg3, CancellationToken, Task<TResult>> operation, TArg1 arg1, TArg2 arg2, TArg3 arg3, CancellationToken token) where TResult : class
        {
            Check.NotNull(operation, nameof(operation));
            await ContextEx.SwitchToThreadPool(false);
            var asyncOperation = new AwaitableAsyncExecutionCancellableThreeArgOperation<TArg1, TArg2, TArg3, TResult>(operation, arg1, arg2, arg3, token);

            // Same queuing and cancellation rules as the other cancellable forms, with three
            // stored arguments.
            if (await _actionBlock.SendAsync(asyncOperation, token))
            {
                return await asyncOperation.Completion;
            }
            return null;
        }
    }
}
