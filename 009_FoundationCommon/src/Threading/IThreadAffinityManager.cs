using Foundation.Common.Processor;
namespace Foundation.Common.Threading;

/// <summary>
/// Binds threads to processors of a given efficiency class.
/// </summary>
public interface IThreadAffinityManager
{
    /// <summary>
    /// Restricts the current thread to processors of the specified efficiency class.
    /// </summary>
    /// <param name="efficiencyClass">The efficiency class of the target processors.</param>
    /// <returns>An <see cref="IThreadAffinity"/> describing the applied affinity.</returns>
    IThreadAffinity SetCurrentThreadAffinity (EfficiencyClass efficiencyClass);
}
