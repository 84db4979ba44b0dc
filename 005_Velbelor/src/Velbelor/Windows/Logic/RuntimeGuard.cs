/*
 * Internal class whose Initialize method, constructor and static constructor are all empty and
 * marked NoInlining, so the JIT keeps each as a separate call.
 */
using System.Runtime.CompilerServices;

namespace Velbelor.Windows.Logic
{
    internal class RuntimeGuard
    {
        private static bool initialized;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void Initialize()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public RuntimeGuard()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static RuntimeGuard()
        {
        }
    }
}
