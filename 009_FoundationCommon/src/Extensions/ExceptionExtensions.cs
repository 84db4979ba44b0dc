/*
 * Walks an exception and its chain of inner exceptions, from the outermost inward, and picks out
 * the first link of a requested type.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using Foundation.Annotations;

namespace Foundation.Common.Extensions;

public static class ExceptionExtensions
{
    public static bool TryUnwrapInnerException<T>(this Exception exception, out T? innerException) where T : Exception
    {
        Check.NotNull(exception);
        
        innerException = null;
        
        // The outer exception is yielded first, so it wins if it already is a T; an
        // InvalidOperationException wrapping an IOException, asked for IOException, yields the
        // inner one.
        if (Flatten(exception).FirstOrDefault(e => e is T) is T tEx)
        {
            innerException = tEx;
        }
        
        return innerException is not null;
    }
    
    public static IEnumerable<Exception> Flatten(this Exception exception)
    {
        // Flatten is an iterator, so this check runs only when enumeration starts, not at the
        // call.
        Check.NotNull(exception);
        
        var innerEx = exception;
        while (innerEx is not null)
        {
            yield return innerEx;
            
            // Only InnerException is followed, so an AggregateException contributes just its first
            // inner exception.
            innerEx = innerEx.InnerException;
        }
    }
}
