/*
 * Sets the thread's power request through SetThreadExecutionState. PreventSleep keeps the system
 * and away mode required continuously, and Reset drops those requirements by passing ES_CONTINUOUS
 * alone.
 */
using Foundation.Common.Interop;

namespace Foundation.Common.Threading;

public class ThreadExecutionState : IThreadExecutionState
{
    public void PreventSleep()
    {
        UnsafeNativeMethods.SetThreadExecutionState(
            UnsafeNativeMethods.EXECUTION_STATE.ES_AWAYMODE_REQUIRED |
            UnsafeNativeMethods.EXECUTION_STATE.ES_CONTINUOUS       |
            UnsafeNativeMethods.EXECUTION_STATE.ES_SYSTEM_REQUIRED);
    }

    public void Reset()
    {
        UnsafeNativeMethods.SetThreadExecutionState(
            UnsafeNativeMethods.EXECUTION_STATE.ES_CONTINUOUS);
    }
}
