using System.Collections.Generic;
using System.Threading;

namespace Foundation.Common.Processor;

/// <summary>
/// Enumerates logical processors visible to the current application instance,
/// together with their efficiency classification (P-core or E-core).
/// </summary>
public interface IProcessorInfoProvider
{
    /// <summary>
    /// Asynchronously retrieves information about all logical processors
    /// available to this application instance.
    /// </summary>
    /// <param name="cancellationToken">
    /// Token to cancel the operation.
    /// </param>
    /// <returns>
    /// An <see cref="IAsyncEnumerable{T}"/> producing one
    /// <see cref="ProcessorUnit"/> per logical processor.
    /// </returns>
    IAsyncEnumerable<ProcessorUnit> EnumerateProcessors (CancellationToken cancellationToken);
}
