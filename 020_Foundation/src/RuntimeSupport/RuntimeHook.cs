/*
 * Initialize does no work; calling it only makes the explicit static constructor run before first
 * use, and NoInlining keeps each call in place.
 */
using System.Runtime.CompilerServices;

namespace RuntimeSupport;

internal class RuntimeHook
{
    private static bool isEnabled;

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void Initialize()
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public RuntimeHook()
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    static RuntimeHook()
    {
    }
}
