using System;
namespace Foundation.Common.Power;

/// <summary>
/// Suspended and Resumed may be raised on a thread that is not the UI thread.
/// </summary>
public interface IPowerModeEvents
{
    /// <summary>
    /// Occurs when the computer is about to enter a suspended state.
    /// </summary>
    event EventHandler? Suspended;

    /// <summary>
    /// Occurs when the computer is resuming from a suspended state.
    /// </summary>
    event EventHandler? Resumed;
}
