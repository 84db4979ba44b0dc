/*
 * Drains an async sequence into an array, disposing the enumerator before any failure is rethrown.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Annotations;

namespace Foundation.Common.Extensions;

public static class AsyncEnumerableExtensions {

    public static async Task<TValue[]> ToArrayAsync<TValue>(this IAsyncEnumerable<TValue> source, CancellationToken token = default) {
        Check.NotNull(source, nameof(source));
        var result = new List<TValue>();
        // ConfigureAwait(false) keeps continuations off the caller's context; the token reaches
        // the enumerator through WithCancellation.
        var enumerator = source.ConfigureAwait(false).WithCancellation(token).GetAsyncEnumerator();
        Exception? exception = null;
        try {
            while (await enumerator.MoveNextAsync()) {
                var current = enumerator.Current;
                result.Add(current);
            }
        }
        catch (Exception ex) {
            exception = ex;
        }

        await enumerator.DisposeAsync();
        if (exception != null) {
            // Rethrows after disposal with the original stack trace kept, so cancellation or a
            // source error surfaces as it was raised.
            ExceptionDispatchInfo.Capture(exception).Throw();
        }
        return result.ToArray();
    }
}
