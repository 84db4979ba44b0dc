/*
 * Defers creating the wrapped ownership until Owned is first read, and Dispose disposes it only if
 * it was created, so an unused factory never runs.
 */
using System;

namespace Foundation.Common
{
    public sealed class LazyOwnership<T> : IOwnership<T>
    {
        private readonly Lazy<IOwnership<T>> source;

        public LazyOwnership(Func<IOwnership<T>> ownershipFactory)
        {
            source = new Lazy<IOwnership<T>>(ownershipFactory);
        }

        public T Owned => source.Value.Owned;

        public void Dispose()
        {
            if (source.IsValueCreated)
            {
                source.Value.Dispose();
            }
        }
    }
}
