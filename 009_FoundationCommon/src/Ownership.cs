using Foundation.Annotations;
using System;

namespace Foundation.Common
{
    /// <summary>
    /// Ties a value to a cleanup action run on Dispose; Owned throws afterwards.
    /// </summary>
    public sealed class Ownership<T> : IOwnership<T>
    {
        [NotNull]
        private readonly T owned;

        [NotNull]
        private readonly Action<T> onDispose;

        private bool isDisposed;

        public Ownership([NotNull] T owned, [NotNull] Action<T> onDispose)
        {
            // Only the action is null-checked; owned is stored as given.
            Check.NotNull(onDispose, nameof(onDispose));
            this.owned = owned;
            this.onDispose = onDispose;
        }

        [System.Diagnostics.CodeAnalysis.NotNull]
        public T Owned
        {
            get
            {
                if (isDisposed)
                {
                    throw new ObjectDisposedException(nameof(Owned));
                }

                return owned;
            }
        }

        /// <summary>
        /// Calls after a completed dispose do nothing; isDisposed is set only after the action returns, so a
        /// throwing action leaves Owned usable.
        /// </summary>
        public void Dispose()
        {
            if (isDisposed)
            {
                return;
            }

            onDispose(owned);
            isDisposed = true;
        }
    }
}
