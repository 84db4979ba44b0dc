using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Common.Instrumentation;

namespace Foundation.Common.Processor;

/// <summary>
/// Provides information about the processors in a computer.
/// </summary>
/// <seealso cref="IProcessorInfoProvider" />
public class ProcessorInfoProvider : IProcessorInfoProvider
{
    /// <summary>
    /// Initializes the <see cref="ProcessorInfoProvider"/> class.
    /// </summary>
    static ProcessorInfoProvider()
    {
        // Registering in the static constructor ensures the factory exists before any instance can
        // start a search that must map raw objects to ProcessorUnit.
        WmiClassFactory<ProcessorUnit>.RegisterTypeFactory(ProcessorUnit.Create);
    }

    /// <summary>
    /// Asynchronously enumerates the information provided by the management object
    /// </summary>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>
    /// An asynchronous sequence of <see cref="ProcessorUnit" /> instances.
    /// </returns>
    public async IAsyncEnumerable<ProcessorUnit> EnumerateProcessors(
        [EnumeratorCancellation] CancellationToken cancellationToken
    )
    {
        // The searcher is disposed when enumeration completes, is cancelled or the caller stops
        // iterating early.
        await using var searcher = new AsyncManagementObjectSearcher<ProcessorUnit>();
        // ConfigureAwait(false) avoids resuming on the caller's synchronization context, so a
        // blocking caller cannot deadlock here.
        await foreach(var processor in searcher.Get(cancellationToken).ConfigureAwait(false))
        {
            yield return processor;
        }
    }
}
