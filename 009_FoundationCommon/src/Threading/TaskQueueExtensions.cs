/*
 * Extension overloads that let callers enqueue many delegate shapes on an ITaskQueue: async
 * functions with or without a token or result, plain actions and synchronous functions. Each
 * checks its arguments and rewrites the delegate into a task function that takes a
 * CancellationToken, then passes it to the queue's Enqueue with either the caller's token or
 * default. Synchronous delegates are started with Task.Run, so they run on the thread pool when
 * the queue invokes them. OwnLifetime hands back the queue for chaining, plus a disposal handle.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Annotations;

namespace Foundation.Common.Threading;

public static class TaskQueueExtensions
{
    public static Task Enqueue(this ITaskQueue taskQueue, Func<CancellationToken, Task> taskFunc, CancellationToken cancellationToken)
    {
        Check.NotNull(taskQueue, nameof(taskQueue));
        Check.NotNull(taskFunc, nameof(taskFunc));

        // A task with no result is wrapped as an Enqueue<int> call whose lambda returns default
        // (0), so it reuses the generic path. Callers see a plain Task, since Task<int> derives
        // from Task.
        return taskQueue.Enqueue<int>(async token =>
        {
            await taskFunc(token)
                .ConfigureAwait(false);

            return default;
        }, cancellationToken);
    }

    public static Task Enqueue(this ITaskQueue taskQueue, Func<CancellationToken, Task> taskFunc)
    {
        Check.NotNull(taskQueue, nameof(taskQueue));
        Check.NotNull(taskFunc, nameof(taskFunc));

        return taskQueue.Enqueue(taskFunc, default);
    }

    public static Task<T> Enqueue<T>(this ITaskQueue taskQueue, Func<CancellationToken, Task<T>> taskFunc)
    {
        Check.NotNull(taskQueue, nameof(taskQueue));
        Check.NotNull(taskFunc, nameof(taskFunc));

        return taskQueue.Enqueue(taskFunc, default);
    }

    public static Task<T> Enqueue<T>(this ITaskQueue taskQueue, Func<Task<T>> taskFunc)
    {
        Check.NotNull(taskQueue, nameof(taskQueue));
        Check.NotNull(taskFunc, nameof(taskFunc));

        return taskQueue.Enqueue(token => taskFunc(), default);
    }

    public static Task Enqueue(this ITaskQueue taskQueue, Func<Task> taskFunc)
    {
        Check.NotNull(taskQueue, nameof(taskQueue));
        Check.NotNull(taskFunc, nameof(taskFunc));

        return taskQueue.Enqueue(token => taskFunc(), default);
    }

    public static Task Enqueue(this ITaskQueue taskQueue, Action<CancellationToken> action, CancellationToken cancellationToken)
    {
        Check.NotNull(taskQueue, nameof(taskQueue));
        Check.NotNull(action, nameof(action));

        // Task.Run gets the token the queue passes in. If that token is already cancelled,
        // Task.Run returns a cancelled task and the action never starts.
        return taskQueue.Enqueue(token => Task.Run(() => action(token), token), cancellationToken);
    }

    public static Task Enqueue(this ITaskQueue taskQueue, Action<CancellationToken> action)
    {
        Check.NotNull(taskQueue, nameof(taskQueue));
        Check.NotNull(action, nameof(action));

        return taskQueue.Enqueue(token => Task.Run(() => action(token), token), default);
    }

    public static Task Enqueue(this ITaskQueue taskQueue, Action action)
    {
        Check.NotNull(taskQueue, nameof(taskQueue));
        Check.NotNull(action, nameof(action));

        return taskQueue.Enqueue(token => Task.Run(action, token), default);
    }

    public static Task<T> Enqueue<T>(this ITaskQueue taskQueue, Func<T> func)
    {
        Check.NotNull(taskQueue, nameof(taskQueue));
        Check.NotNull(func, nameof(func));

        // CancellationToken.None is the same value as default, as used by the other overloads.
        return taskQueue.Enqueue(token => Task.Run(func, token), CancellationToken.None);
    }

    public static Task<T> Enqueue<T>(this ITaskQueue taskQueue, Func<CancellationToken, T> func, CancellationToken cancellationToken)
    {
        Check.NotNull(taskQueue, nameof(taskQueue));
        Check.NotNull(func, nameof(func));

        return taskQueue.Enqueue(token => Task.Run(() => func(token), token), cancellationToken);
    }

    public static ITaskQueue OwnLifetime(this ITaskQueue taskQueue, out IAsyncDisposable ownershipToken)
    {
        Check.NotNull(taskQueue, nameof(taskQueue));

        // A queue that does not implement IAsyncDisposable yields Disposable.AsyncEmpty rather
        // than null.
        ownershipToken = taskQueue as IAsyncDisposable ?? Disposable.AsyncEmpty;

        return taskQueue;
    }
}
