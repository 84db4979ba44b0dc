namespace Foundation.Common.Data
{
    /// <summary>
    /// A value holder that tells its listeners when the value changes. Implementations decide
    /// what counts as a change and call RaiseValueChanged with the new value.
    /// </summary>
    public abstract class Valuable<T> : IValuable<T>, IValueProvider<T>, IValueChangedProvider<T>
    {
        public abstract T Value { get; set; }

        public virtual event EventHandler<ValueEventArgs<T>> ValueChanged;

        protected void RaiseValueChanged(T value)
        {
            ValueChanged?.Invoke(this, new ValueEventArgs<T>(value));
        }

        public override string ToString() => Convert.ToString(Value);
    }

    public static class Valuable
    {
        /// <summary>
        /// A holder kept in memory, raising ValueChanged only when a different value is set.
        /// </summary>
        public static Valuable<T> Create<T>(T initialValue)
        {
            return new ValuableImpl<T>(initialValue);
        }

        public static Valuable<T> CreateProxy<T>(IValuable<T> source)
        {
            return CreateProxy(source, EqualityComparer<T>.Default);
        }

        /// <summary>
        /// Reads and writes go to the source; the proxy raises ValueChanged only when the source's
        /// new value differs by the comparer from the last one the proxy saw.
        /// </summary>
        public static Valuable<T> CreateProxy<T>(IValuable<T> source, IEqualityComparer<T> comparer)
        {
            return new ValuableProxy<T>(source ?? throw new ArgumentNullException(nameof(source)), comparer ?? EqualityComparer<T>.Default);
        }

        private sealed class ValuableProxy<T> : Valuable<T>
        {
            private readonly IValuable<T> _source;
            private readonly IEqualityComparer<T> _comparer;
            private T _last;

            public ValuableProxy(IValuable<T> source, IEqualityComparer<T> comparer)
            {
                _source = source;
                _comparer = comparer;
                _last = source.Value;
                _source.ValueChanged += OnSourceValueChanged;
            }

            public override T Value
            {
                get => _source.Value;
                set => _source.Value = value;
            }

            private void OnSourceValueChanged(object sender, ValueEventArgs<T> e)
            {
                var previous = _last;
                _last = e.Value;
                if (!_comparer.Equals(previous, e.Value))
                    RaiseValueChanged(e.Value);
            }
        }
    }
}
