/*
 * Collects incoming values in a locked list; each Flush hands everything gathered since the
 * previous flush to Push as one array, while OnNext only accumulates.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Foundation.Common.Reactive
{
    internal class BufferObservable<T> : ProxyObserver<T, IReadOnlyCollection<T>>, IFlushable
    {
        private readonly List<T> accumulated;
        private readonly object accumulatedSync;

        public BufferObservable(IObservable<T> source) : base(source)
        {
            accumulated = new List<T>();
            accumulatedSync = new object();
        }

        public override void OnNext(T value)
        {
            lock (accumulatedSync)
            {
                accumulated.Add(value);
            }
        }

        public void Flush()
        {
            T[] snapshot;
            // Copying and clearing in one locked step puts a value added concurrently into exactly
            // one batch, and Push runs only after the lock is released.
            lock (accumulatedSync)
            {
                snapshot = accumulated.ToArray();
                accumulated.Clear();
            }

            // An empty batch is not pushed.
            if (snapshot.Any())
            {
                Push(snapshot);
            }
        }
    }
}
