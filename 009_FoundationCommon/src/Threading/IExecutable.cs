namespace Foundation.Common.Threading;

/// <summary>
/// Provides an interface for a topic, that can be executed.
/// </summary>
public interface IExecutable
{
    /// <summary>
    /// Execute this instance.
    /// </summary>
    void Execute();
}
