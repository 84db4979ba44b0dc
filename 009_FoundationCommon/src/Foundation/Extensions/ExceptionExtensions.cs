/*
 * Walks an exception's InnerException chain lazily, starting with the exception itself, and uses
 * that walk to find the first exception in the chain of a given type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Foundation.Annotations;

namespace Foundation.Extensions
{
    public static class ExceptionExtensions
    {
        public static bool TryUnwrapInnerException<T>(this Exception exception, out T innerException)
            where T : Exception
        {
            Check.NotNull(exception, nameof(exception));

            // The outer exception is yielded first, so it is returned itself when it is already a
            // T.
            innerException = exception.Flatten().FirstOrDefault(e => e is T) as T;

            return innerException != null;
        }

        [Pure, NotNull, ItemCanBeNull]
        public static IEnumerable<Exception> Flatten([NotNull] this Exception exception)
        {
            Check.NotNull(exception, nameof(exception));

            while (true)
            {
                yield return exception;

                exception = exception.InnerException;

                if (exception == null)
                    break;
            }
        }
    }
}
