/*
 * Wraps an ITaskQueue so that each operation is logged at a chosen level when it is enqueued,
 * started, cancelled and completed, tagged with an operation name and a running index. The
 * extension methods build the wrapper. Enqueue decides per call whether logging is on, and if so
 * EnqueueWithLogging wraps the delegate before handing it to the inner queue, which still does the
 * scheduling.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Annotations;
using NLog;

// ReSharper disable once CheckNamespace

namespace Foundation.Common.Threading
{
    public static class TaskQueueLoggingExtensions
    {
        /// <summary>
        /// Shorthand for logging at Debug level.
        /// </summary>
        public static ITaskQueue WithLogging(
            [NotNull] this ITaskQueue taskQueue,
            [NotNull] string scopeName)
        {
            return taskQueue.WithLogging(scopeName, LogLevel.Debug);
        }

        public static ITaskQueue WithLogging(
            [NotNull] this ITaskQueue taskQueue,
            [NotNull] string scopeName,
            LogLevel logLevel)
        {
            return new TaskQueueLoggingImpl(taskQueue, scopeName, logLevel);
        }

        private sealed class TaskQueueLoggingImpl : ITaskQueue
        {
            private readonly ILogger _logger;
            private readonly ITaskQueue _innerTaskQueue;
            private readonly LogLevel _logLevel;
            /// <summary>
            /// Counter shared by every call on this wrapper. The first logged operation gets index
            /// 1, and calls that skip logging leave it unchanged.
            /// </summary>
            private int _operationQueueCount;

            public TaskQueueLoggingImpl(
                [NotNull] ITaskQueue innerTaskQueue,
                [NotNull] string scopeName,
                LogLevel logLevel)
            {
                Check.NotNull(innerTaskQueue, nameof(innerTaskQueue));
                Check.NotEmpty(scopeName, nameof(scopeName));

                // The logger name comes from the scope, so a scope name of "Sync" gives
                // "TaskQueue/Sync" and each scope can be filtered on its own in the NLog
                // configuration.
                _logger = LogManager.GetLogger(
                    $"TaskQueue/{scopeName}",
                    GetType());

                _innerTaskQueue = innerTaskQueue;
                _logLevel = logLevel;
            }

            public async Task<T> Enqueue<T>(
                [NotNull] Func<CancellationToken, Task<T>> taskFunc,
                CancellationToken cancellationToken)
            {
                // The level is checked only once, at enqueue time. If logging is off, the delegate
                // goes to the inner queue unwrapped and no index is used.
                if (!_logger.IsEnabled(_logLevel))
                {
                    return await _innerTaskQueue
                        .Enqueue(taskFunc, cancellationToken)
                        .ConfigureAwait(false);
                }

                return await EnqueueWithLogging(taskFunc, cancellationToken)
                    .ConfigureAwait(false);
            }

            private async Task<T> EnqueueWithLogging<T>(
                [NotNull] Func<CancellationToken, Task<T>> taskFunc,
                CancellationToken cancellationToken)
            {
                Check.NotNull(taskFunc, nameof(taskFunc));

                string methodName = TaskQueueHelper.GetOperationName(taskFunc);
                // Interlocked gives distinct indices when several threads enqueue at once, so the
                // messages of one operation can be matched by index.
                int operationQueueIndex = Interlocked.Increment(ref _operationQueueCount);

                _logger.Log(
                    _logLevel,
                    CultureInfo.InvariantCulture,
                    "TaskQueue Enqueue: {0}, {1}",
                    methodName,
                    operationQueueIndex);

                return await _innerTaskQueue
                    .Enqueue(
                        async token =>
                        {
                            // This runs when the inner queue invokes the wrapped delegate, so the
                            // gap between Enqueue and Started shows the queueing delay.
                            _logger.Log(
                                _logLevel,
                                CultureInfo.InvariantCulture,
                                "TaskQueue Started: {0}, {1}",
                                methodName,
                                operationQueueIndex);

                            try
                            {
                                // Logs Cancelling if the token fires while taskFunc runs. If the
                                // token is already cancelled, Register calls the callback at once.
                                // Disposal after taskFunc ends stops later cancellations from
                                // being logged.
                                using (token.Register(() =>
                                {
                                    _logger.Log(
                                        _logLevel,
                                        CultureInfo.InvariantCulture,
                                        "TaskQueue Task Cancelling: {0}, {1}",
                                        methodName,
                                        operationQueueIndex);
                                }))
                                {
                                    return await taskFunc(token).ConfigureAwait(false);
                                }
                            }
                            finally
                            {
                                // This runs on success, exception and cancellation alike, so
                                // Completed does not mean success. Any exception still reaches the
                                // caller.
                                _logger.Log(
                                    _logLevel,
                                    CultureInfo.InvariantCulture,
                                    "TaskQueue Completed: {0}, {1}",
                                    methodName,
                                    operationQueueIndex);
                            }
                        },
                        cancellationToken)
                    .ConfigureAwait(false);
            }
        }
    }
}
