using Foundation.Annotations;
namespace Foundation.Common.Extensions;

using System.Threading;

/// <summary>
/// This class provides extension method for Timer.
/// </summary>
public static class TimerExtensions
{
    /// <summary>
    /// Timer.Dispose(WaitHandle) cause race when we try to WaitHandle.Dispose() after.
    /// see: http://msdn.microsoft.com/en-us/library/b97tkt95(v=vs.110).aspx remarks
    /// To avoid this we handle dispose and wait in the timer extension method
    /// </summary>
    /// <param name="timer">Timer to Dispose</param>
    public static void DisposeAndWait(this Timer timer)
    {
        // Waits only when Dispose returns true, which means the event will be signalled; otherwise
        // the event could be disposed while the timer still signals it.
        Check.NotNull(timer);

        using (var are = new ManualResetEvent(false))
        {
            if (timer.Dispose(are))
            {
                are.WaitOne();
            }
        }
    }
}
