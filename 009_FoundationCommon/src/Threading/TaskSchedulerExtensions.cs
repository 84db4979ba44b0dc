/*
 * Reaches TaskScheduler's non-public debugger helpers through reflection. One helper lists the
 * tasks queued on a given scheduler, and the other lists the active schedulers. Both return an
 * empty array when the invoked method yields null or a value of another type. Both throw
 * InvalidOperationException when the method cannot be found.
 */
using System;
using System.Threading.Tasks;
using System.Reflection;
using Foundation.Annotations;

namespace Foundation.Common.Threading;

public static class TaskSchedulerExtensions
{
    public static Task[] GetScheduledTasksForDebugger(this TaskScheduler taskScheduler)
    {
        Check.NotNull(taskScheduler, nameof(taskScheduler));
        // The lookup runs on the scheduler's runtime type and requires an instance method.
        var methodInfo = taskScheduler.GetType().GetMethod(
            "GetScheduledTasksForDebugger", BindingFlags.NonPublic | BindingFlags.Instance);
        if (methodInfo != null)
        {
            return methodInfo.Invoke(taskScheduler, Array.Empty<object>()) as Task[] ??
                   Array.Empty<Task>();
        }

        throw new InvalidOperationException(
            $"Required method {nameof(GetScheduledTasksForDebugger)} was not found.");
    }

    public static TaskScheduler[] GetTaskSchedulersForDebugger()
    {
        // The lookup targets a static member of TaskScheduler itself, so it is invoked with a null
        // target.
        var methodInfo = typeof(TaskScheduler).GetMethod(
            "GetTaskSchedulersForDebugger", BindingFlags.NonPublic | BindingFlags.Static);
        if (methodInfo != null)
        {
            return methodInfo.Invoke(null, Array.Empty<object>()) as TaskScheduler[] ??
                   Array.Empty<TaskScheduler>();
        }

        throw new InvalidOperationException(
            $"Required method {nameof(GetTaskSchedulersForDebugger)} was not found.");
    }
}
