/*
 * Walks an exception's InnerException chain and finds the first link of a given type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Foundation.Annotations;

namespace Foundation.Extensions;

public static class ExceptionExtensions
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool TryUnwrapInnerException<T>(this Exception exception, out T innerException) where T : Exception
    {
        Check.NotNull(exception, nameof(exception));
        // The exception itself is checked first, so the outermost match wins.
        innerException = exception.Flatten().FirstOrDefault(x => x is T) as T;
        return innerException != null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static IEnumerable<Exception> Flatten(this Exception exception)
    {
        // Because this is an iterator, the null check runs when enumeration starts, not at the
        // call.
        Check.NotNull(exception, nameof(exception));
        for (var e = exception; e != null; e = e.InnerException)
        {
            yield return e;
        }
    }
}
