/*
 * On hybrid processors, pins the constructing thread to the logical processors of one efficiency
 * class. It records the resulting mask and the thread's managed and native ids. On non-hybrid
 * machines nothing is changed and the mask and ids stay zero. Dispose ends the runtime thread
 * affinity that the constructor began.
 */
using System.Threading;
using Foundation.Common.Interop;
using Foundation.Common.Processor;

namespace Foundation.Common.Threading;

public sealed class ThreadAffinity : IThreadAffinity
{
    private readonly bool _isEnabled;
    private readonly int  _managedThreadId;
    private readonly int  _nativeThreadId;
    private readonly int  _affinityMask;

    public ThreadAffinity(EfficiencyClass efficiencyClass)
    {
        _isEnabled = ProcessorInfo.IsHybrid;

        if (IsEnabled)
        {
            foreach (var cpuSet in ProcessorInfo.HardwareCpuSets)
            {
                if (cpuSet.EfficiencyClass != efficiencyClass)
                {
                    continue;
                }

                // Each matching processor sets one bit. For example, indices 4 and 5 give
                // 0b110000, which is 48.
                _affinityMask |= (1 << cpuSet.LogicalProcessorIndex);
            }

            // BeginThreadAffinity tells the runtime that this managed thread depends on its OS
            // thread. It is paired with EndThreadAffinity in Dispose, which must run on the same
            // thread.
            Thread.BeginThreadAffinity();
            UnsafeNativeMethods.SetThreadAffinityMask(
                UnsafeNativeMethods.GetCurrentThread(),
                new UIntPtr((uint)AffinityMask));

            // The ids are captured on the pinned thread, so they identify the thread that the mask
            // applies to.
            _managedThreadId = Environment.CurrentManagedThreadId;
            _nativeThreadId = UnsafeNativeMethods.GetCurrentThreadId();
        }
    }

    public bool IsEnabled => _isEnabled;

    public int ManagedThreadId => _managedThreadId;

    public int NativeThreadId => _nativeThreadId;

    public int AffinityMask => _affinityMask;

    public void Dispose()
    {
        if (IsEnabled)
        {
            Thread.EndThreadAffinity();
        }
    }
}
