/*
 * Lets concurrent callers of Execute share one in-flight run of the factory. The first caller
 * publishes a TaskCompletionSource task, runs the factory with its own argument and completes the
 * source. Callers arriving meanwhile await that shared task, and their arguments are ignored. When
 * the run ends, the field is reset to null, so the next call starts a fresh run.
 */
namespace Foundation.Common.Threading;

using System;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Annotations;

public sealed class TaskJoint<TArg1, TRet>
{
    private readonly Func<TArg1, Task<TRet>> taskFactory;
    private volatile Task<TRet>? currentTask;

    public TaskJoint(Func<TArg1, Task<TRet>> taskFactory)
    {
        this.taskFactory = Check.NotNull(taskFactory, nameof(taskFactory));
    }

    public async Task<TRet> Execute(TArg1 arg1)
    {
        // Try to get or start a task atomically
        var ctask = this.currentTask;

        Thread.MemoryBarrier();

        if (ctask != null)
            return await ctask;

        var tcs = new TaskCompletionSource<TRet>(TaskCreationOptions.RunContinuationsAsynchronously);
        // Publishes tcs.Task only if no other caller has set one since the read above. If another
        // caller won the race, this caller joins that task and its own arg1 goes unused.
        var existingTask = Interlocked.CompareExchange(ref currentTask, tcs.Task, null);
        if (existingTask != null)
            return await existingTask;

        // Execute the task
        try
        {
            var result = await this.taskFactory(arg1);
            tcs.SetResult(result);
            return result;
        }
        catch (OperationCanceledException ex)
        {
            tcs.TrySetCanceled(ex.CancellationToken);
            // Awaiting the cancelled source rethrows, so this caller sees the same cancelled
            // outcome as every caller that joined.
            return await tcs.Task;
        }
        catch (Exception ex)
        {
            tcs.TrySetException(ex);
            return await tcs.Task;
        }
        finally
        {
            // Reset the current task to allow new executions
            Interlocked.Exchange(ref currentTask, null);
        }
    }
}
