/*
 * Supplies an internal class whose static initializer, constructor and Initialize method all have
 * empty bodies, so calling them has no effect.
 */
using System.Runtime.CompilerServices;

namespace Velbelor.Windows.Infrastructure.Protection
{
    internal class ProtectionStub
    {
        private static bool initialized;

        /// <summary>
        /// NoInlining keeps each empty member a real call rather than letting the JIT fold it into
        /// its caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void Initialize()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ProtectionStub()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static ProtectionStub()
        {
        }
    }
}
