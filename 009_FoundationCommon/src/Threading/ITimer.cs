using System;
namespace Foundation.Common.Threading;

/// <summary>
/// Defines an abstraction over a timer, supporting safe initialization and modification.
/// </summary>
public interface ITimer : IDisposable
{
    /// <summary>
    /// Initializes the timer with a specified callback action. The timer will remain stopped.
    /// </summary>
    /// <param name="callback">The action to execute when the timer ticks.</param>
    void Initialize (Action callback);

    /// <summary>
    /// Changes the timer's timing settings.
    /// </summary>
    /// <param name="dueTime">The time until the first tick. Use 0 for immediate, or TimeSpan.FromMilliseconds(-1) infinite to start later.</param>
    /// <param name="period">The interval between subsequent ticks. Use TimeSpan.FromMilliseconds(-1) infinite for one-time only.</param>
    void Change (TimeSpan dueTime, TimeSpan period);
}
