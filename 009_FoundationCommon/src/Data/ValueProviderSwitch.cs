using System;

namespace Foundation.Common.Data
{
    /// <summary>
    /// Stands between a source provider and its readers: gives the source's value and passes its
    /// changes on until disposed.
    /// </summary>
    public sealed class ValueProviderSwitch<T> : IValueProvider<T>, IValueChangedProvider<T>, IDisposable
    {
        private readonly IValueProvider<T> _source;

        public ValueProviderSwitch(IValueProvider<T> source)
        {
            _source = source ?? throw new ArgumentNullException(nameof(source));
            if (_source is IValueChangedProvider<T> changed)
                changed.ValueChanged += Source_ValueChanged;
        }

        public event EventHandler<ValueEventArgs<T>> ValueChanged;

        public T Value => _source.Value;

        public void Dispose()
        {
            if (_source is IValueChangedProvider<T> changed)
                changed.ValueChanged -= Source_ValueChanged;
        }

        private void Source_ValueChanged(object sender, ValueEventArgs<T> e)
        {
            ValueChanged.SafeEmit(this, e.Value);
        }
    }
}
