namespace Foundation.Common.Threading
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Provides a new approach to overlapping/collapsing multithreaded requests into a shared, reference counted
    /// request that will notify any new threads when the request completes.
    /// </summary>
    /// <typeparam name="T">The type returned by the asynchronous task.</typeparam>
    public sealed class TaskJoint<T>
    {
        /// <summary>
        /// Delegate that creates new tasks that still need to be joined.
        /// </summary>
        private readonly Func<Task<T>> taskFactory;

        /// <summary>
        /// Policy delegate that will be called to determine join/dispose behavior.
        /// </summary>
        private readonly Action<Task<T>> taskPolicy;

        /// <summary>
        /// The shared task that represents the current incomplete task.
        /// </summary>
        private Task<T> taskInProgress;

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskJoint{T}"/> class without a policy.
        /// </summary>
        /// <param name="taskFactory">The task factory.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TaskJoint(Func<Task<T>> taskFactory)
        {
            this.taskFactory = Guard.VerifyArgumentNotNull(taskFactory, nameof(taskFactory));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskJoint{T}"/> class.
        /// </summary>
        /// <param name="taskFactory">The task factory.</param>
        /// <param name="taskPolicy">The task policy.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TaskJoint(Func<Task<T>> taskFactory, Action<Task<T>> taskPolicy)
        {
            this.taskFactory = Guard.VerifyArgumentNotNull(taskFactory, nameof(taskFactory));
            this.taskPolicy = Guard.VerifyArgumentNotNull(taskPolicy, nameof(taskPolicy));
        }

        /// <summary>
        /// Attempts to join onto an in-flight API request and obtain the result of said query. If no request is in-progress, create one.
        /// </summary>
        /// <returns>Returns Task.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Task<T> Execute()
        {
            // publish a new root task and try to obtain it if one hasn't been set yet
            var tcs = new TaskCompletionSource<T>();
            // Publishing a placeholder task before running the factory means exactly one caller
            // wins the empty slot. Concurrent callers get the placeholder and share its outcome
            // instead of starting a second request.
            var task = Interlocked.CompareExchange(ref taskInProgress, tcs.Task, null);
            if (task != null)
            {
                // Callers that lose the race receive the shared placeholder, which completes with
                // the single request's result, fault or cancellation.
                return task;
            }

            // The policy sees the shared placeholder before the request starts, so anything it
            // attaches is in place before any outcome.
            try
            {
                this.taskPolicy?.Invoke(tcs.Task);

                task = taskFactory.Invoke();
            }
            catch (Exception ex)
            {
                tcs.TrySetException(ex);
                Interlocked.Exchange(ref taskInProgress, null);
                throw;
            }
            task.ContinueWith(
               delegate (Task<T> antecedent)
               {
                   // The outcome is copied to the shared task before the slot is cleared. A caller
                   // arriving in between still receives a task that has already completed.
                   tcs.TrySetFromTask(antecedent);

                   // task is completed, remove in flight task for next call
                   Interlocked.Exchange(ref taskInProgress, null);
               }, TaskContinuationOptions.ExecuteSynchronously);

            // The winning caller gets the factory's own task, while joiners get the placeholder.
            // Both end with the same outcome.
            return task;
        }
    }
}
