/*
 * Hands out ThreadAffinity objects, each of which applies its processor mask to the calling thread
 * during construction.
 */
using Foundation.Common.Processor;

namespace Foundation.Common.Threading;

public class ThreadAffinityManager : IThreadAffinityManager
{
    public IThreadAffinity SetCurrentThreadAffinity(EfficiencyClass efficiencyClass)
    {
        return new ThreadAffinity(efficiencyClass);
    }
}
