using System;

namespace Foundation.Common.Reactive
{
    /// <summary>
    /// a relay observable is an observer aware observable that its signals, error,
    /// complete and value submission, are directly mapped to the observers.
    /// You can link this instance to other sequence to obtain a proxy of it.
    /// </summary>
    /// <typeparam name="T">the observable values type</typeparam>
    public sealed class RelayObservable<T> : Observable<T>, IObserver<T>
    {
        /// <summary>
        /// press a value to the sequence subscribers
        /// </summary>
        /// <param name="value">the pressed value</param>
        public void OnNext(T value) => Push(value);

        /// <summary>
        /// press an error signal to this observable. All subscribers receive the error and their sequence terminate.
        /// </summary>
        /// <param name="error">the signaled error</param>
        public void OnError(Exception error) => this.Error(error);

        /// <summary>
        /// press a complete signal to this observable. All subscribers receive the complete and their sequence terminate.
        /// </summary>
        public void OnCompleted() => Completed();
    }
}
