/*
 * Copies a sequence into an array wrapped as a read-only list.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Foundation.Extensions;

public static class EnumerableExtensions
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static IReadOnlyList<T> ToReadOnlyList<T>(this IEnumerable<T> enumerable)
    {
        // ToArray enumerates the source once, so later changes to the source are not reflected.
        return new ReadOnlyCollection<T>(enumerable.ToArray());
    }
}
