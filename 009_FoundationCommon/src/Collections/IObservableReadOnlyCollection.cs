using System.Collections.Specialized;
using System.ComponentModel;
using Foundation.Annotations;

namespace Foundation.Common.Collections
{
    /// <summary>
    /// A read-only collection that tells of its changes.
    /// </summary>
    public interface IObservableReadOnlyCollection<out T> : IReadOnlyCollection<T>, INotifyCollectionChanged, INotifyPropertyChanged
    {
    }

    /// <summary>
    /// A view of a source collection that it keeps in step: on every change of the source (or
    /// when the refresh token asks) the derived class's Synchronize gives the wanted items, and
    /// the view is edited into them with one change event per step.
    /// </summary>
    public abstract class SynchronizedObservableList<T> : IObservableReadOnlyCollection<T>, INotifyDisposed
    {
        private readonly IObservableReadOnlyCollection<T> _source;
        private readonly IEqualityComparer<T> _equalityComparer;
        private readonly RefreshToken _refreshToken;
        private readonly List<T> _items = new List<T>();

        protected SynchronizedObservableList(IObservableReadOnlyCollection<T> source, IEqualityComparer<T> equalityComparer, RefreshToken refreshToken)
        {
            _source = source.NotNull(nameof(source));
            _equalityComparer = equalityComparer ?? EqualityComparer<T>.Default;
            _refreshToken = refreshToken;

            _source.CollectionChanged += OnRefreshRequested;
            if (_refreshToken != null)
                _refreshToken.RefreshRequested += OnRefreshRequested;
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler Disposed;

        public int Count
        {
            get
            {
                lock (_items)
                    return _items.Count;
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            lock (_items)
                return _items.ToList().GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

        public void Dispose()
        {
            _source.CollectionChanged -= OnRefreshRequested;
            if (_refreshToken != null)
                _refreshToken.RefreshRequested -= OnRefreshRequested;

            Disposed?.Invoke(this, EventArgs.Empty);
        }

        protected abstract IEnumerable<T> Synchronize(IEnumerable<T> source);

        /// <summary>
        /// Brings the view in step with the source now.
        /// </summary>
        protected void Refresh()
        {
            IEnumerable<NotifyCollectionChangedEventArgs> changes;
            lock (_items)
            {
                var wanted = Synchronize(_source.ToList()).ToList();
                changes = ObservableReadOnlyCollectionHelpers<T>.Synchronize(_items, wanted, _equalityComparer).ToList();
            }

            if (!changes.Any())
                return;

            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Count)));
            foreach (var change in changes)
                CollectionChanged?.Invoke(this, change);
        }

        private void OnRefreshRequested(object sender, EventArgs e) => Refresh();
    }
}
