/*
 * Empty<T> hands out a read-only collection that has no items and never changes. Count is always
 * 0, enumeration yields nothing, and both change events accept and drop subscriptions, so nothing
 * is ever raised.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using Foundation.Annotations;

namespace Foundation.Common.Collections
{
    /// <summary>
    /// Provides helpers for observable read-only collections
    /// </summary>
    [PublicAPI]
    public static class ObservableReadOnlyCollection
    {
        /// <summary>
        /// Returns an empty but observable readonly collection
        /// </summary>
        public static IObservableReadOnlyCollection<T> Empty<T>()
        {
            // A new instance is built on each call, so two results are never the same reference
            // even for the same T.
            return new EmptyObservableReadOnlyCollection<T>();
        }

        private sealed class EmptyObservableReadOnlyCollection<T> : IObservableReadOnlyCollection<T>
        {
            /// <inheritdoc />
            public event NotifyCollectionChangedEventHandler CollectionChanged
            {
                // The handler is discarded rather than stored, so subscribers are never called and
                // this collection keeps no reference to them.
                add { }
                remove { }
            }

            /// <inheritdoc />
            public event PropertyChangedEventHandler? PropertyChanged
            {
                add { }
                remove { }
            }

            /// <inheritdoc />
            public int Count => 0;

            /// <inheritdoc />
            public IEnumerator<T> GetEnumerator()
            {
                yield break;
            }

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        }
    }
}
