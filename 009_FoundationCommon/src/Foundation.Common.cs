using System;
using System.Threading.Tasks;

namespace Foundation.Common
{
    /// <summary>
    /// Supports asynchronous disposal.
    /// </summary>
    public interface IAsyncDisposable : IDisposable
    {
        /// <summary>
        /// Performs async disposal.
        /// </summary>
        /// <returns>The async disposal task.</returns>
        ValueTask DisposeAsync();
    }
}
