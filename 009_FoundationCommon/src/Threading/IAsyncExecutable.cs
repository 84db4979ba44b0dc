using System.Threading.Tasks;

namespace Foundation.Common.Threading;

/// <summary>
/// Provides an interface for a topic, that can be executed asynchronously.
/// </summary>
public interface IAsyncExecutable
{
    /// <summary>
    /// Asynchronously execution.
    /// </summary>
    /// <returns>A Task object, that represents the current operation.</returns>
    Task Execute();
}
