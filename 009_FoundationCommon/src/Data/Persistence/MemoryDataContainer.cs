/*
 * Holds values and named child containers in concurrent dictionaries, so reads, writes and opens
 * can run from several threads. Writing null deletes a key. Each write raises ValueChanged on this
 * container only. Children are created on first open and then reused.
 */
#region Using Directives

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

#endregion

namespace Foundation.Common.Data.Persistence
{
    public sealed class MemoryDataContainer : IDataContainer
    {
        #region Class Members
        public MemoryDataContainer()
        {
            _containers = new ConcurrentDictionary<string, MemoryDataContainer>();
            _keys = new ConcurrentDictionary<string, object>();
        }

        private readonly ConcurrentDictionary<string, MemoryDataContainer> _containers;
        /// <summary>
        /// Null is never stored here, because Write removes the key instead.
        /// </summary>
        private readonly ConcurrentDictionary<string, object> _keys;
        #endregion

        #region IDataContainer Members
        private EventHandler? _valueChanged;
        public event EventHandler? ValueChanged
        {
            add
            {
                var handler = _valueChanged;

                EventHandler? comparand;

                // Lock-free subscribe: combine onto a snapshot and publish it only if the field
                // still holds that snapshot, otherwise retry.
                do
                {
                    comparand = handler;

                    var combinedHandler = (EventHandler?)Delegate.Combine(comparand, value);

                    handler = System.Threading.Interlocked.CompareExchange(ref _valueChanged
                        , combinedHandler, comparand);
                }
                while (handler != comparand);
            }
            remove
            {
                var handler = _valueChanged;

                EventHandler? comparand;

                // Same retry loop as add, but with Delegate.Remove.
                do
                {
                    comparand = handler;

                    var removedHandler = (EventHandler?)Delegate.Remove(comparand, value);

                    handler = System.Threading.Interlocked.CompareExchange(ref _valueChanged
                        , removedHandler, comparand);
                }
                while (handler != comparand);
            }
        }

        public bool IsReadOnly => false;

        /// <summary>
        /// targetType is ignored: the stored object comes back unconverted, and a missing key gives
        /// false.
        /// </summary>
        public bool TryRead(string key, Type targetType, out object? value) => _keys.TryGetValue(key, out value);

        public void Write(string key, object? value)
        {
            if (value is null)
            {
                _keys.TryRemove(key, out _);
            }
            else
            {
                _keys[key] = value;
            }

            // Raised even when nothing changed, such as when an absent key is deleted.
            _valueChanged?.Invoke(this, EventArgs.Empty);
        }

        public IDataContainer Open(string container) => _containers.GetOrAdd(container
            , c => new MemoryDataContainer());

        /// <summary>
        /// No read-only view exists; this returns the same writable child as Open.
        /// </summary>
        public IDataContainer OpenReadOnly(string container) => Open(container);
        #endregion
    }
}
