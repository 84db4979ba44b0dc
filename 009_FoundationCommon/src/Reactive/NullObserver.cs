/*
 * An observer whose OnNext, OnError and OnCompleted all do nothing.
 */
using System;

namespace Foundation.Common.Reactive
{
    public sealed class NullObserver<T> : IObserver<T>
    {
        public void OnNext(T value) { }
        public void OnError(Exception error){}
        public void OnCompleted(){}
    }
}
