namespace Foundation.Common.Data
{
    public static partial class ValueProvider
    {
        /// <summary>
        /// A provider fixed at the given value.
        /// </summary>
        public static IValueProvider<T> Create<T>(T value)
        {
            return new ConstantValueProvider<T>(value);
        }

        private sealed class ConstantValueProvider<T> : IValueProvider<T>
        {
            public ConstantValueProvider(T value)
            {
                Value = value;
            }

            public T Value { get; }
        }
    }
}
