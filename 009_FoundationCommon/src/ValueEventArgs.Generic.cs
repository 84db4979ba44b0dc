namespace Foundation.Common
{
    /// <summary>
    /// Carries one value with an event; ValueEventArgs.Create infers T.
    /// </summary>
    public class ValueEventArgs<T> : EventArgs
    {
        public ValueEventArgs(T value)
        {
            Value = value;
        }

        public T Value { get; }
    }

    public delegate void ValueEventHandler<T>(object sender, ValueEventArgs<T> e);

    /// <summary>
    /// Carries the value before and after a change; ValueChangedEventArgs.Create infers TValue.
    /// </summary>
    public class ValueChangedEventArgs<TValue> : ValueEventArgs<TValue>
    {
        public ValueChangedEventArgs(TValue oldValue, TValue value) : base(value)
        {
            OldValue = oldValue;
        }

        public TValue OldValue { get; }
    }
}
