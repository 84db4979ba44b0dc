/*
 * Runs a WMI select query asynchronously and yields each result as a typed T object. The
 * constructor builds the query from the WMI class name and property names that
 * ManagementClassCache reflects from T, so only mapped properties are selected. Get streams the
 * inner searcher's results and converts each one with WmiClassFactory as it is enumerated.
 * DisposeAsync passes disposal on to the inner searcher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace Foundation.Common.Instrumentation;

public sealed class AsyncManagementObjectSearcher<T> : IAsyncDisposable
{
    private static readonly ManagementClassCache<T> ClassCache;

    private readonly AsyncManagementObjectSearcher _searcher;

    public AsyncManagementObjectSearcher() : this(null, null, null) { }

    public AsyncManagementObjectSearcher(EnumerationOptions options) : this(null, null, options) { }

    public AsyncManagementObjectSearcher(string condition) : this(null, condition, null) { }

    public AsyncManagementObjectSearcher(string path, string condition, EnumerationOptions options)
    {
        var scope = new ManagementScope(path);
        // The cache keys are WMI property names (an explicit WmiProperty name or the member name),
        // so they become the select list.
        var query = new SelectQuery(ClassCache.ClassName, condition, ClassCache.Properties.Keys.ToArray());
        _searcher = new AsyncManagementObjectSearcher(scope, query, options);
    }

    public async IAsyncEnumerable<T> Get([EnumeratorCancellation] CancellationToken token = default)
    {
        // The token reaches the inner enumeration through WithCancellation, and
        // ConfigureAwait(false) lets it resume without the captured context.
        await foreach (ManagementBaseObject managementObject in _searcher.Get().WithCancellation(token).ConfigureAwait(false))
        {
            yield return WmiClassFactory<T>.Create(managementObject);
        }
    }

    public async ValueTask DisposeAsync()
    {
        await _searcher.DisposeAsync().ConfigureAwait(false);
    }

    /// <summary>
    /// The reflection in ManagementClassCache runs once per T, before any constructor reads
    /// ClassCache.
    /// </summary>
    static AsyncManagementObjectSearcher()
    {
        ClassCache = new ManagementClassCache<T>();
    }
}
