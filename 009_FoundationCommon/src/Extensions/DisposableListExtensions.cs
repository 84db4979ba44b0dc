/*
 * Disposes each item of a sequence in enumeration order. If one Dispose throws, the loop stops and
 * the later items are left undisposed.
 */
using Foundation.Annotations;
using System;
using System.Collections.Generic;

namespace Foundation.Common.Extensions
{
    public static class DisposableListExtensions
    {
        public static void DisposeAll(this IEnumerable<IDisposable> disposables)
        {
            Check.NotNull(disposables, nameof(disposables));
            foreach (var disposable in disposables)
            {
                disposable.Dispose();
            }
        }
    }
}
