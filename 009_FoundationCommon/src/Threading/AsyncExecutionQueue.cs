using Foundation.Annotations;
using NLog;
using System;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;

namespace Foundation.Common.Threading
{
    /// <summary>
    /// Wraps a single ActionBlock so each job counts against the parallelism limit until its
    /// returned task completes, not just until its first await.
    /// </summary>
    public class AsyncExecutionQueue
    {
        /// <summary>
        /// Equals DataflowBlockOptions.Unbounded (-1). Passing it for either limit removes that
        /// limit.
        /// </summary>
        public const Int32 Unbounded = DataflowBlockOptions.Unbounded;

        private static readonly ILogger Log;

        readonly ActionBlock<IAsyncExecutable> m_QueueBlock;

        /// <summary>
        /// Initializes a new instance of the <see cref="AsyncExecutionQueue"/> class.
        /// </summary>
        public AsyncExecutionQueue()
            : this(Unbounded, Unbounded)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="AsyncExecutionQueue"/> class.
        /// </summary>
        /// <param name="maxDegreeOfParallelism">Gets the maximum number of messages that may be processed by the <see cref="AsyncExecutionQueue"/> concurrently.</param>
        public AsyncExecutionQueue(Int32 maxDegreeOfParallelism)
            : this(maxDegreeOfParallelism, Unbounded)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="AsyncExecutionQueue"/> class.
        /// </summary>
        /// <param name="maxDegreeOfParallelism">Gets the maximum number of messages that may be processed by the <see cref="AsyncExecutionQueue"/> concurrently.</param>
        /// <param name="boundedCapacity">Gets the maximum number of messages to allow to wait to be processed by this <see cref="AsyncExecutionQueue"/>. Messages postponed due to reaching the maximum degree of parallelism do not count towards this bound.</param>
        public AsyncExecutionQueue(Int32 maxDegreeOfParallelism, Int32 boundedCapacity)
        {
            // MaxDegreeOfParallelism and BoundedCapacity must each be positive or Unbounded. Any
            // other value makes the options setter throw ArgumentOutOfRangeException.
            ExecutionDataflowBlockOptions executionOptions = new ExecutionDataflowBlockOptions()
            {
                MaxDegreeOfParallelism = maxDegreeOfParallelism,
                BoundedCapacity = boundedCapacity
            };

            // The lambda returns the job's task, so the block treats the job as running until that
            // task finishes. If an IAsyncExecutable passed directly to Schedule throws, the block
            // faults. Later posts are then declined and Completion faults.
            m_QueueBlock = new ActionBlock<IAsyncExecutable>(c => c.Execute(), executionOptions);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AsyncExecutionQueue"/> class.
        /// </summary>
        /// <param name="scheduler">Gets the task scheduler used to schedule work.</param>
        /// <remarks>An unlimited number of messages is supported by this instance.</remarks>
        public AsyncExecutionQueue(TaskScheduler scheduler)
            : this(Unbounded, Unbounded, scheduler)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="AsyncExecutionQueue"/> class.
        /// </summary>
        /// <param name="maxDegreeOfParallelism">Gets the maximum number of messages that may be processed by the <see cref="AsyncExecutionQueue"/> concurrently.</param>
        /// <param name="scheduler">Gets the task scheduler used to schedule work.</param>
        public AsyncExecutionQueue(Int32 maxDegreeOfParallelism, TaskScheduler scheduler)
            : this(maxDegreeOfParallelism, Unbounded, scheduler)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="AsyncExecutionQueue"/> class.
        /// </summary>
        /// <param name="maxDegreeOfParallelism">Gets the maximum number of messages that may be processed by the <see cref="AsyncExecutionQueue"/> concurrently.</param>
        /// <param name="boundedCapacity">Gets the maximum number of messages to allow to wait to be processed by this <see cref="AsyncExecutionQueue"/>. Messages postponed due to reaching the maximum degree of parallelism do not count towards this bound.</param>
        /// <param name="scheduler">Gets the task scheduler used to schedule work.</param>
        public AsyncExecutionQueue(Int32 maxDegreeOfParallelism, Int32 boundedCapacity, TaskScheduler scheduler)
        {
            // Checked before building the options so a null scheduler fails here with the
            // parameter name.
            Check.NotNull(scheduler, nameof(scheduler));

            ExecutionDataflowBlockOptions executionOptions = new ExecutionDataflowBlockOptions()
            {
                MaxDegreeOfParallelism = maxDegreeOfParallelism,
                BoundedCapacity = boundedCapacity,
                TaskScheduler = scheduler
            };

            m_QueueBlock = new ActionBlock<IAsyncExecutable>(c => c.Execute(), executionOptions);
        }

        /// <summary>
        /// Add provided executable to this queue
        /// </summary>
        /// <param name="executable">The executable</param>
        public async Task<Boolean> ScheduleAsync(IAsyncExecutable executable)
        {
            Check.NotNull(executable, nameof(executable));

            // Runs before SendAsync, so with bounded capacity any wait for space happens after
            // this switch.
            await ContextEx.SwitchToThreadPool(false);

            // Waits while the bounded capacity is full. Returns false only if the block declines
            // the job, for example after Complete has been called or the block has faulted.
            return await m_QueueBlock.SendAsync(executable);
        }

        /// <summary>
        /// Add provided executable to this queue
        /// </summary>
        /// <param name="executable">The executable</param>
        public Boolean Schedule(IAsyncExecutable executable)
        {
            Check.NotNull(executable, nameof(executable));

            // Never waits. Returns false at once when the bounded capacity is full or the block is
            // completed or faulted, and the job is then dropped. Callers must check the result.
            return m_QueueBlock.Post(executable);
        }

        /// <summary>
        /// Add provided operation to this queue
        /// </summary>
        /// <param name="operation">The operation</param>
        public async Task<Boolean> ScheduleAsync(Func<Task> operation)
        {
            Check.NotNull(operation, nameof(operation));

            await ContextEx.SwitchToThreadPool(false);

            // The operation is checked before the wrapper is built, so a null fails before the
            // thread switch and before anything is queued.
            return await m_QueueBlock.SendAsync(new AnonymousExecutable(operation));
        }

        /// <summary>
        /// Add provided operation to this queue
        /// </summary>
        /// <param name="operation">The operation</param>
        public Boolean Schedule(Func<Task> operation)
        {
            Check.NotNull(operation, nameof(operation));

            // Same rules as the other Post calls: false means the job was not accepted and will
            // never run.
            return m_QueueBlock.Post(new AnonymousExecutable(operation));
        }

        /// <summary>
        /// Add provided operation to this queue
        /// </summary>
        /// <param name="operation">The operation</param>
        /// <param name="arg">The operation argument</param>
        public async Task<Boolean> ScheduleAsync<T>(Func<T, Task> operation, T arg)
        {
            Check.NotNull(operation, nameof(operation));

            await ContextEx.SwitchToThreadPool(false);

            // The argument is stored when the job is scheduled, not when it runs. Later changes to
            // a reference-type argument's object will still be seen by the job.
            return await m_QueueBlock.SendAsync(new AnonymousExecutable<T>(operation, arg));
        }

        /// <summary>
        /// Add provided operation to this queue
        /// </summary>
        /// <param name="operation">The operation</param>
        /// <param name="arg">The operation argument</param>
        public Boolean Schedule<T>(Func<T, Task> operation, T arg)
        {
            Check.NotNull(operation, nameof(operation));

            return m_QueueBlock.Post(new AnonymousExecutable<T>(operation, arg));
        }

        /// <summary>
        /// Add provided operation to this queue
        /// </summary>
        /// <param name="operation">The operation</param>
        /// <param name="arg1">The operation argument</param>
        /// <param name="arg2">The operation argument</param>
        public async Task<Boolean> ScheduleAsync<T1, T2>(Func<T1, T2, Task> operation, T1 arg1, T2 arg2)
        {
            Check.NotNull(operation, nameof(operation));

            await ContextEx.SwitchToThreadPool(false);

            return await m_QueueBlock.SendAsync(new AnonymousExecutable<T1, T2>(operation, arg1, arg2));
        }

        /// <summary>
        /// Add provided operation to this queue
        /// </summary>
        /// <param name="operation">The operation</param>
        /// <param name="arg1">The operation argument</param>
        /// <param name="arg2">The operation argument</param>
        public Boolean Schedule<T1, T2>(Func<T1, T2, Task> operation, T1 arg1, T2 arg2)
        {
            Check.NotNull(operation, nameof(operation));

            return m_QueueBlock.Post(new AnonymousExecutable<T1, T2>(operation, arg1, arg2));
        }

        /// <summary>
        /// Add provided operation to this queue
        /// </summary>
        /// <param name="operation">The operation</param>
        /// <param name="arg1">The operation argument</param>
        /// <param name="arg2">The operation argument</param>
        /// <param name="arg3">The operation argument</param>
        public async Task<Boolean> ScheduleAsync<T1, T2, T3>(Func<T1, T2, T3, Task> operation, T1 arg1, T2 arg2, T3 arg3)
        {
            Check.NotNull(operation, nameof(operation));

            await ContextEx.SwitchToThreadPool(false);

            return await m_QueueBlock.SendAsync(new AnonymousExecutable<T1, T2, T3>(operation, arg1, arg2, arg3));
        }

        /// <summary>
        /// Add provided operation to this queue
        /// </summary>
        /// <param name="operation">The operation</param>
        /// <param name="arg1">The operation argument</param>
        /// <param name="arg2">The operation argument</param>
        /// <param name="arg3">The operation argument</param>
        public Boolean Schedule<T1, T2, T3>(Func<T1, T2, T3, Task> operation, T1 arg1, T2 arg2, T3 arg3)
        {
            Check.NotNull(operation, nameof(operation));

            return m_QueueBlock.Post(new AnonymousExecutable<T1, T2, T3>(operation, arg1, arg2, arg3));
        }

        /// <summary>
        /// Completes this queue and awaits completion of all queued operations.
        /// </summary>
        public async Task Complete()
        {
            // Completing before awaiting makes every later Schedule return false at once and every
            // later ScheduleAsync return false. Jobs already accepted still run.
            m_QueueBlock.Complete();

            await ContextEx.SwitchToThreadPool(false);

            // Finishes once all accepted jobs have finished. It faults only if a job escaped its
            // own exception handling, such as a directly scheduled IAsyncExecutable that throws.
            await m_QueueBlock.Completion;
        }

        #region Concrete Executables

        /// <summary>
        /// Adapts a Func&lt;Task&gt; to IAsyncExecutable and contains its failures, so one failing
        /// job cannot fault the shared block.
        /// </summary>
        class AnonymousExecutable : IAsyncExecutable
        {
            private readonly Func<Task> m_Operation;

            public AnonymousExecutable(Func<Task> operation)
            {
                m_Operation = Check.NotNull(operation, nameof(operation));
            }

            /// <summary>
            /// Awaiting inside try catches both synchronous throws from the delegate and faults of
            /// the task it returns.
            /// </summary>
            public async Task Execute()
            {
                try
                {
                    await m_Operation();
                }
                catch (Exception e)
                {
                    // The exception is logged and swallowed, so the queue keeps processing. The
                    // log names the delegate's target method, which for a lambda is not a name the
                    // caller wrote.
                    Log.Error(e, "Handled exception while executing {ExecutableName}", m_Operation.Method.Name);
                }
            }
        }

        /// <summary>
        /// Carries one argument alongside the operation, so callers need not allocate a closure to
        /// pass state.
        /// </summary>
        class AnonymousExecutable<T> : IAsyncExecutable
        {
            private readonly Func<T, Task> m_Operation;
            private readonly T m_Argument;

            public AnonymousExecutable(Func<T, Task> operation, T argument)
            {
                m_Operation = Check.NotNull(operation, nameof(operation));
                m_Argument = argument;
            }

            public async Task Execute()
            {
                try
                {
                    await m_Operation(m_Argument);
                }
                catch (Exception e)
                {
                    Log.Error(e, "Handled exception while executing {ExecutableName}", m_Operation.Method.Name);
                }
            }
        }

        /// <summary>
        /// Same containment rule as the other wrappers, with two stored arguments passed in order.
        /// </summary>
        class AnonymousExecutable<T1, T2> : IAsyncExecutable
        {
            private readonly Func<T1, T2, Task> m_Operation;
            private readonly T1 m_Argument1;
            private readonly T2 m_Argument2;

            public AnonymousExecutable(Func<T1, T2, Task> operation, T1 argument1, T2 argument2)
            {
                m_Operation = Check.NotNull(operation, nameof(operation));
                m_Argument1 = argument1;
                m_Argument2 = argument2;
            }

            public async Task Execute()
            {
                try
                {
                    await m_Operation(m_Argument1, m_Argument2);
                }
                catch (Exception e)
                {
                    Log.Error(e, "Handled exception while executing {ExecutableName}", m_Operation.Method.Name);
                }
            }
        }

        /// <summary>
        /// Same containment rule as the other wrappers, with three stored arguments passed in
        /// order.
        /// </summary>
        class AnonymousExecutable<T1, T2, T3> : IAsyncExecutable
        {
            private readonly Func<T1, T2, T3, Task> m_Operation;
            private readonly T1 m_Argument1;
            private readonly T2 m_Argument2;
            private readonly T3 m_Argument3;

            public AnonymousExecutable(Func<T1, T2, T3, Task> operation, T1 argument1, T2 argument2, T3 argument3)
            {
                m_Operation = Check.NotNull(operation, nameof(operation));
                m_Argument1 = argument1;
                m_Argument2 = argument2;
                m_Argument3 = argument3;
            }

            public async Task Execute()
            {
                try
                {
                    await m_Operation(m_Argument1, m_Argument2, m_Argument3);
                }
                catch (Exception e)
                {
                    Log.Error(e, "Handled exception while executing {ExecutableName}", m_Operation.Method.Name);
                }
            }
        }
        #endregion

        /// <summary>
        /// Log is set here, before any instance exists, so every wrapper's catch block can use it.
        /// </summary>
        static AsyncExecutionQueue()
        {
            Log = LogManager.GetCurrentClassLogger();
        }
    }
}
