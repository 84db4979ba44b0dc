using System;
using System.Threading;
using System.Threading.Tasks;

namespace Foundation.Common.Reactive
{
    public static class ObservableNextExtensions
    {
        /// <summary>
        /// Completes with the next item the source pushes, or fails with its error; a source that
        /// completes without an item fails it with <see cref="InvalidOperationException" />. The
        /// subscription ends with the task.
        /// </summary>
        public static Task<T> GetNextAsync<T>(this IObservable<T> source, CancellationToken cancellationToken = default)
        {
            var completion = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            var subscription = source.Subscribe(new NextObserver<T>(completion));
            var registration = cancellationToken.Register(() => completion.TrySetCanceled(cancellationToken));
            completion.Task.ContinueWith(_ =>
            {
                subscription.Dispose();
                registration.Dispose();
            }, TaskScheduler.Default);
            return completion.Task;
        }

        private sealed class NextObserver<T> : IObserver<T>
        {
            private readonly TaskCompletionSource<T> _completion;

            public NextObserver(TaskCompletionSource<T> completion) => _completion = completion;

            public void OnNext(T value) => _completion.TrySetResult(value);

            public void OnError(Exception error) => _completion.TrySetException(error);

            public void OnCompleted() => _completion.TrySetException(new InvalidOperationException("The sequence completed without an item."));
        }
    }
}
