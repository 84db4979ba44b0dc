using System;
namespace Foundation.Common.Threading;

/// <summary>
/// Represents an affinity applied to a thread; disposing it releases the affinity.
/// </summary>
public interface IThreadAffinity : IDisposable
{
    /// <summary>
    /// Gets a value indicating whether the affinity is in effect.
    /// </summary>
    bool IsEnabled { get; }

    /// <summary>
    /// Gets the managed identifier of the affected thread.
    /// </summary>
    int ManagedThreadId { get; }

    /// <summary>
    /// Gets the native identifier of the affected thread.
    /// </summary>
    int NativeThreadId { get; }

    /// <summary>
    /// Gets the processor mask applied to the thread.
    /// </summary>
    int AffinityMask { get; }
}
