namespace Foundation.Common;

/// <summary>
/// Provides an interface for unchangeable objects, marked as immutable.
/// </summary>
public interface ISealable
{
    /// <summary>
    /// A flag of ability to marks this instance as immutable.
    /// </summary>
    bool CanSeal { get; }

    /// <summary>
    /// Indicates whether this instance is marked as immutable.
    /// </summary>
    bool IsSealed { get; }

    /// <summary>
    /// Forbids object modifications.
    /// </summary>
    void Seal();
}
