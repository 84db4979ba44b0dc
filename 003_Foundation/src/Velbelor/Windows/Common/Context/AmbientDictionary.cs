namespace Velbelor.Windows.Common.Context
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Remoting.Messaging;
    using System.Runtime.CompilerServices;
    
    /// <summary>
    /// Provides a strongly-typed dictionary-based context using the
    /// .NET 4.5's CallContext.LogicalGetData(string)/.LogicalSetData(string,object)
    /// methods. These methods are conceived to provide a per-execution context but
    /// flow through asynchronous method calls. In .NET 4.5, semantics have changed,
    /// from being immutable, LogicalSetData causes their value to be flows downward
    /// again. This means calling LogicalSetData in an outer method will cause the updated
    /// data to be the new value in any inner method. However, updating the state
    /// contained inside the IDictionary set by LogicalSetData will not flow back to the
    /// outer scope.
    ///  
    /// In this class, the dictionary is managed per-concrete type. Context is written
    /// back when the ambient instance corresponding to the concrete type is mutated in
    /// any way. This will cause the reference to propagate back up.
    ///  
    /// This is still not perfect thread-safety, as another thread's modifications in the
    /// same scope will not propagate back. Rather than one dictionary, this class may
    /// be used to mutate per-operation contexts. However, the concrete type must be
    /// different per type of context. This way, the state can propagate back between
    /// threads.
    /// </summary>
    internal class AmbientDictionary : IDictionary<string, object>
    {
        private readonly IDictionary<string, object> originalContext;

        private IDictionary<string, object> currentContext;

        private readonly Type concreteType;
        private readonly string dictionaryContextName;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public AmbientDictionary(Type concreteType, IDictionary<string, object> initialValues)
        {
            Foundation.Common.Guard.ThrowIfNullArgument(concreteType, "concreteType");

            this.concreteType = Foundation.Common.Guard.VerifyArgumentNotNull(concreteType, "concreteType");
            this.dictionaryContextName = AmbientDictionary.GetContextName(this.ConcreteType);

            // Captured once, so RestoreOriginalContext can put back exactly the dictionary the
            // outer scope had. It is never mutated, because every change goes to a fresh copy.
            this.originalContext = (IDictionary<string, object>)CallContext.LogicalGetData(this.DictionaryContextName);
            if (null == this.originalContext)
            {
                // No inherited context: the initial values are copied, or an empty dictionary is
                // used when they are null, and nothing is merged.
                this.CreateNewContext(initialValues);
                return;
            }

            // Shares the inherited dictionary until the first mutation makes a private copy.
            this.currentContext = this.originalContext;

            // With an inherited context, initial values are added onto a copy, so the outer
            // scope's dictionary is unchanged. A key that already exists makes Dictionary.Add
            // throw ArgumentException, leaving the copy partly filled.
            if (initialValues != null)
            {
                var m = this.CreateMutableByIntent(null);
                foreach (var kvp in initialValues)
                    m.Add(kvp);
            }
        }

        public Type ConcreteType { [MethodImpl(MethodImplOptions.NoInlining)] get { return this.concreteType; } }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetContextName(Type concreteType)
        {
            Foundation.Common.Guard.ThrowIfNullArgument(concreteType, "concreteType");
            // The slot name depends only on the type's GUID, so every instance for the same
            // concrete type shares one slot. For example, a type whose GUID is all zeros maps to
            // "DI-AMBIENT-1-00000000-0000-0000-0000-000000000000".
            return "DI-AMBIENT-1-" + concreteType.GUID;
        }

        private string DictionaryContextName { [MethodImpl(MethodImplOptions.NoInlining)] get { return this.dictionaryContextName; } }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void RestoreOriginalContext()
        {
            // When the slot was empty at construction, it is freed rather than set to null, so
            // HasContext reports false afterwards.
            if (null != this.originalContext)
                CallContext.LogicalSetData(this.DictionaryContextName, this.originalContext);
            else
                CallContext.FreeNamedDataSlot(this.DictionaryContextName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool HasContext(Type concreteType)
        {
            // True only when a dictionary is stored; an empty dictionary still counts as a
            // context.
            return null != ((IDictionary<string, object>)CallContext.LogicalGetData(AmbientDictionary.GetContextName(concreteType)));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private IDictionary<string, object> CreateNewContext(IDictionary<string, object> values = null)
        {
            this.currentContext = values == null ? new Dictionary<string, object>() : new Dictionary<string, object>(values);
            CallContext.LogicalSetData(this.DictionaryContextName, this.currentContext);
            return this.currentContext;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private IDictionary<string, object> CreateMutableByIntent(IDictionary<string, object> values = null)
        {
            // Throws if another scope has replaced this slot since this instance last wrote it.
            // Copying now would silently drop that scope's data.
            if (!ReferenceEquals(CallContext.LogicalGetData(this.DictionaryContextName), this.currentContext))
                throw new InvalidOperationException(string.Format(/* language=none */System.Globalization.CultureInfo.InvariantCulture, "Logical async context overridden within mutation; can't track {0} mutation.", "ambient dictionary"));

            // Copy-on-write: any reference captured earlier, including originalContext and
            // enumerators, keeps the old snapshot. The copy starts from values when given,
            // otherwise from the current dictionary.
            this.currentContext = new Dictionary<string, object>(values ?? this.currentContext);

            // Writing the new reference back makes it the value seen by this logical context and
            // by asynchronous flows started after this point.
            CallContext.LogicalSetData(this.DictionaryContextName, this.currentContext);
            return this.currentContext;
        }

        #region IDictionary<string,object> Members
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() { return this.currentContext.GetEnumerator(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return ((System.Collections.IEnumerable)this.currentContext).GetEnumerator(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Add(KeyValuePair<string, object> item) { this.CreateMutableByIntent().Add(item); }
        /// <summary>
        /// Replaces the slot with a new empty dictionary without the override check that other
        /// mutations perform. Snapshots held elsewhere keep their entries.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Clear() { this.CreateNewContext(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Contains(KeyValuePair<string, object> item) { return this.currentContext.Contains(item); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CopyTo(KeyValuePair<string, object>[] array, int arrayIndex) { this.currentContext.CopyTo(array, arrayIndex); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Remove(KeyValuePair<string, object> item) { return this.CreateMutableByIntent().Remove(item); }
        public int Count { [MethodImpl(MethodImplOptions.NoInlining)] get { return this.currentContext.Count; } }
        public bool IsReadOnly { [MethodImpl(MethodImplOptions.NoInlining)] get { return this.currentContext.IsReadOnly; } }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ContainsKey(string key) { return this.currentContext.ContainsKey(key); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Add(string key, object value) { this.CreateMutableByIntent().Add(key, value); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Remove(string key) { return this.CreateMutableByIntent().Remove(key); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool TryGetValue(string key, out object value) { return this.currentContext.TryGetValue(key, out value); }
        public object this[string key] { [MethodImpl(MethodImplOptions.NoInlining)] get { return this.currentContext[key]; } [MethodImpl(MethodImplOptions.NoInlining)] set { this.CreateMutableByIntent()[key] = value; } }
        public ICollection<string> Keys { [MethodImpl(MethodImplOptions.NoInlining)] get { return this.currentContext.Keys; } }
        public ICollection<object> Values { [MethodImpl(MethodImplOptions.NoInlining)] get { return this.currentContext.Values; } }
        #endregion
    }
}
