/*
 * Helpers for hopping threads with await: awaiting a SynchronizationContext uses SwitchToContext,
 * and the static methods build thread-pool or detach awaitables.
 */
using System.Threading;
using Foundation.Annotations;

namespace Foundation.Common.Threading
{
    public static class ContextEx
    {
        /// <summary>
        /// The GetAwaiter name lets code write "await someContext" directly, through the compiler's
        /// awaiter pattern.
        /// </summary>
        public static SwitchToContext GetAwaiter(this SynchronizationContext context)
        {
            return new SwitchToContext(context.NotNull(nameof(context)));
        }

        public static SwitchToThreadPool SwitchToThreadPool(bool alwaysYield = false)
        {
            return new SwitchToThreadPool(alwaysYield);
        }

        public static DetachSynchronizationContext DetachFromSynchronizationContext()
        {
            return new DetachSynchronizationContext();
        }
    }
}
