/*
 * Publicly re-exposes the base Push, Completed and Error so outside code can drive the stream, and
 * adds a push that notifies observers in parallel.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Foundation.Common.Reactive
{
    public class ObservableSource<T> : Observable<T>
    {
        public new void Push(T item)
        {
            base.Push(item);
        }

        public new void Completed()
        {
            base.Completed();
        }

        public new void Error(Exception exception)
        {
            base.Error(exception);
        }

        /// <summary>
        /// Each OnNext runs on its own thread-pool task, and an observer's exception surfaces from
        /// the await.
        /// </summary>
        public async Task ParallelPushAsync(T item)
        {
            await Task.WhenAll(Observers.Select(
                observer => Task.Run(() => observer.OnNext(item)))).ConfigureAwait(false);
        }
    }
}
