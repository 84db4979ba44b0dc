/*
 * Holds an internal class whose constructors and Initialize method have empty bodies, so calling
 * them does nothing beyond running the type's static setup.
 */
using System.Runtime.CompilerServices;

namespace RuntimeSupport
{
    internal class RuntimeSupportHelper {
        private static bool isInitialized;

        /// <summary>
        /// NoInlining keeps each of these calls as a real call in its callers.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void Initialize() { }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static RuntimeSupportHelper() {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public RuntimeSupportHelper() {
        }
    }
}
