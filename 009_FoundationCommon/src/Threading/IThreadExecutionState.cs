namespace Foundation.Common.Threading;

/// <summary>
/// Abstracts the <c>SetThreadExecutionState</c> Win32 API so that it can be
/// substituted in unit tests.
/// </summary>
public interface IThreadExecutionState
{
    /// <summary>
    /// Requests that the system not enter sleep.
    /// </summary>
    void PreventSleep ();

    /// <summary>
    /// Withdraws the flags applied by <see cref="PreventSleep"/>.
    /// </summary>
    void Reset ();
}
