/*
 * Buffers values and flushes them only once the source has been quiet for the given interval. A
 * timer created on the first-observer hook starts disabled, each value restarts it as a one-shot
 * whose callback calls Flush, and it is disposed on the last-observer hook.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Foundation.Common.Reactive
{
    internal sealed class DebounceBufferObservable<T> : BufferObservable<T>
    {
        private readonly TimeSpan interval;
        private Timer waitTimer;

        public DebounceBufferObservable(IObservable<T> source, TimeSpan interval) : base(source)
        {
            this.interval = interval;
        }

        protected override void FirstObserverSubscribed(IObserver<IReadOnlyCollection<T>> observer)
        {
            waitTimer = new Timer(
                OnTimeout,
                null,
                Timeout.InfiniteTimeSpan,
                Timeout.InfiniteTimeSpan);

            base.FirstObserverSubscribed(observer);
        }

        protected override void LastObserverUnsubscribed(IObserver<IReadOnlyCollection<T>> observer)
        {
            waitTimer?.Dispose();

            base.LastObserverUnsubscribed(observer);
        }

        public override void OnNext(T value)
        {
            // With a 200 ms interval and values at 0, 100 and 250 ms, the timer fires at 450 ms
            // and pushes all three together; the null check covers values arriving before any
            // timer exists.
            waitTimer?.Change(interval, Timeout.InfiniteTimeSpan);

            base.OnNext(value);
        }

        private void OnTimeout(object c)
        {
            Flush();
        }
    }
}
