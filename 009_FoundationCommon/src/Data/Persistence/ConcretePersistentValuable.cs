/*
 * Keeps one typed setting in an IDataContainer under a key, caches it in memory and reports
 * changes to it. The base class handles the cache, the locking and the events. It leaves reading
 * and writing the stored form to TryReadValue and WriteValue, which the sealed subclass fills by
 * serializing the value as a data contract into a string or a byte array. A get loads from the
 * container when the cache holds default(T) and falls back to the default value; a set writes
 * through and updates the cache. The container's change event is hooked when the first handler is
 * added and unhooked when the count returns to zero, and each notification re-reads the key.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using JetBrains.Annotations;
using NLog;
using Foundation.Annotations;
using Foundation.Common.Reflection;
using Foundation.Common.Serialization;

namespace Foundation.Common.Data.Persistence
{
    /// <summary>
    /// Represents a value of type <typeparamref name="T"/> that is persisted in an <see cref="IDataContainer"/>.
    /// </summary>
    internal abstract class DataContainerValuable<T> : Valuable<T>
    {
        private readonly IDataContainer   Container;
        private readonly string           Key;
        private readonly T                DefaultValue;
        private readonly IEqualityComparer<T> ValueComparer;
        private readonly object           SyncRoot;
        private readonly ILogger          Logger;

        /// <summary>
        /// Holds the last value read or written; default(T) here counts as not yet loaded.
        /// </summary>
        private T m_CachedValue;
        /// <summary>
        /// Counts the attached ValueChanged handlers and is changed only through Interlocked, so
        /// concurrent adds and removes keep it exact.
        /// </summary>
        private int m_ValueChangedHandlerCount;

        protected DataContainerValuable([NotNull] IDataContainer container, [NotNull] string key, T defaultValue, [NotNull] IEqualityComparer<T> comparer)
        {
            Check.NotNull(container, nameof(container));
            Check.NotNull(key, nameof(key));
            Check.NotNull(comparer, nameof(comparer));

            this.Container    = container;
            this.Key          = key;
            this.DefaultValue = defaultValue;
            this.ValueComparer = comparer;
            this.SyncRoot     = new object();
            this.Logger       = LogManager.GetLogger(typeof(DataContainerValuable<T>).ToString());
        }

        public override event EventHandler<ValueEventArgs<T>> ValueChanged
        {
            add
            {
                // Only the step from zero to one hooks the container, so the container holds one
                // subscription however many handlers attach.
                if(Interlocked.Increment(ref this.m_ValueChangedHandlerCount) == 1)
                {
                    this.Container.ValueChanged += this.Container_ValueChanged;
                }

                base.ValueChanged += value;
            }
            remove
            {
                // Only the step back to zero unhooks the container, after the last handler is
                // removed.
                if(Interlocked.Decrement(ref this.m_ValueChangedHandlerCount) == 0)
                {
                    this.Container.ValueChanged -= this.Container_ValueChanged;
                }

                base.ValueChanged -= value;
            }
        }

        public override T Value
        {
            get
            {
                lock(this.SyncRoot)
                {
                    // A stored value equal to default(T) cannot be told apart from an empty cache,
                    // so such a value is read again on every get; when the read fails,
                    // DefaultValue is cached instead.
                    if(this.ValueComparer.Equals(this.m_CachedValue, default(T)))
                    {
                       if(!this.TryReadValue(this.Container, this.Key, out this.m_CachedValue))
                       {
                           this.m_CachedValue = this.DefaultValue;
                       }
                    }


                    return this.m_CachedValue;
                }
            }
            set
            {
                lock(this.SyncRoot)
                {
                    // Setting the value already held writes nothing and raises no event; the
                    // stored value is loaded first, so default(T) replaces a stored value.
                    if(this.ValueComparer.Equals(this.Value, value))
                    {
                        return;
                    }

                    this.Logger.Debug(CultureInfo.InvariantCulture, "Value of '{0}' in '{1}' will be changed", this.Container, this.Key);

                    this.WriteValue(this.Container, this.Key, value);
                    this.m_CachedValue = value;
                }

                // The event is raised outside the lock, so handlers that read Value or take other
                // locks do not run while SyncRoot is held.
                this.RaiseValueChanged(value);
            }
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return $@"{this.Container}\{this.Key}";
        }

        protected abstract bool TryReadValue(IDataContainer container, string key, [System.Diagnostics.CodeAnalysis.MaybeNullWhen(false)] out T value);

        protected abstract void WriteValue(IDataContainer container, string key, T value);

        /// <summary>
        /// Handles the <see cref="IDataContainer.ValueChanged"/> event of the underlying container.
        /// </summary>
        private void Container_ValueChanged(object sender, EventArgs c)
        {
            var hasValueChanged = false;
            T   updatedValue    = default(T);
            lock(this.SyncRoot)
            {
                // A failed read leaves the cache as it is and raises nothing, so a deleted key
                // does not reset the value to its default.
                if(this.TryReadValue(this.Container, this.Key, out var value))
                {
                    // The setter writes and updates the cache under the same lock, so a
                    // notification caused by this object's own write finds the value equal to the
                    // cache and raises no second event.
                    hasValueChanged = !this.ValueComparer.Equals(value, this.m_CachedValue);
                    updatedValue = this.m_CachedValue = value;
                }
            }

            if(hasValueChanged)
            {
                this.Logger.Debug(CultureInfo.InvariantCulture, "Value of '{0}' in '{1}' changed", this.Container, this.Key);
                this.RaiseValueChanged(updatedValue);
            }
        }
    }

    /// <summary>
    /// Represents a value of type <typeparamref name="T"/> that is persisted in an <see cref="IDataContainer"/>
    /// serializing the value as a data contract.
    /// </summary>
    [DebuggerDisplay("(UNAVAILABLE)")]
    internal sealed class DataContractValuable<T> : DataContainerValuable<T>
    {
        private readonly ILogger                 Logger;
        private readonly ObjectFormatterHint     SerializationFormat;

        public DataContractValuable([NotNull] IDataContainer container, [NotNull] string key, T defaultValue, [NotNull] IEqualityComparer<T> comparer, [NotNull] ILogger logger, [NotNull] ObjectFormatterHint hint)
            : base(container, key, defaultValue, comparer)
        {
            Check.NotNull(logger, nameof(logger));
            Check.NotNull(hint, nameof(hint));

            this.Logger = logger;
            this.SerializationFormat = hint;
        }

        /// <inheritdoc />
        protected override bool TryReadValue(IDataContainer container, string key, [System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out T value)
        {
            if(container.TryRead(key, out object serializedValue))
            {
                try
                {
                    value = ObjectFormatter.DeserializeDataContract<T>(serializedValue);
                    // A deserialized null counts as a failed read, so the getter falls back to the
                    // default value.
                    return value != null;
                }
                catch(Exception exception)
                {
                    // The error is logged and swallowed, and the method then reports false with
                    // default(T).
                    this.Logger.Error(exception, "Failed to deserialize '{0}' from '{1}'", TypeTraits.GetPrettyTypeName<T>(), container);
                }
            }

            value = default(T);
            return false;
        }

        /// <inheritdoc />
        protected override void WriteValue(IDataContainer container, string key, [NotNull] T value)
            {
                object serializedValue;
                using(var memoryStream = new MemoryStream())
                {
                    var type = ObjectFormatter.SerializeDataContract(value, memoryStream, this.SerializationFormat);
                    switch(type)
                    {
                        case StreamFormatType.Utf8String:
                            // GetBuffer avoids a copy, but its array can be longer than the data
                            // written, so only Length bytes are decoded.
                            serializedValue = Encoding.UTF8.GetString(memoryStream.GetBuffer(), 0, (int)memoryStream.Length);
                            break;
                        case StreamFormatType.ByteArray:
                            serializedValue = memoryStream.ToArray();
                            break;
                        // Any other format type is stored as raw bytes, the same as ByteArray.
                        default:
                            serializedValue = memoryStream.ToArray();
                            break;
                    }
                }

                container.Write(key, serializedValue);
            }
    }
}
