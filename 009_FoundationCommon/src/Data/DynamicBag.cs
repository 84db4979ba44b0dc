using System.Collections;
using System.Dynamic;

namespace Foundation.Common.Data
{
    /// <summary>
    /// A bag of named values that can also be used through dynamic member access. Keys are
    /// unique and compared by ordinal; enumeration gives the items in the order they were added.
    /// </summary>
    public sealed class DynamicBag : DynamicObject, IEnumerable<KeyValuePair<string, object>>
    {
        private readonly List<KeyValuePair<string, object>> _items = new List<KeyValuePair<string, object>>();

        public int Count => _items.Count;

        public object this[string key]
        {
            get => TryGetValue(key, out var value) ? value : throw Error.KeyDoesNotExistInDynamicBag(key);
            set
            {
                var index = IndexOf(key);
                if (index < 0)
                    _items.Add(new KeyValuePair<string, object>(key, value));
                else
                    _items[index] = new KeyValuePair<string, object>(key, value);
            }
        }

        /// <summary>
        /// Adding a key that is already in the bag throws.
        /// </summary>
        public void Add(string key, object value)
        {
            if (IndexOf(key) >= 0)
                throw Error.SameKeyExistsInPropertyBag(key);
            _items.Add(new KeyValuePair<string, object>(key, value));
        }

        public bool TryGetValue(string key, out object value)
        {
            var index = IndexOf(key);
            value = index < 0 ? null : _items[index].Value;
            return index >= 0;
        }

        public override bool TryGetMember(GetMemberBinder binder, out object result) => TryGetValue(binder.Name, out result);

        public override bool TrySetMember(SetMemberBinder binder, object value)
        {
            this[binder.Name] = value;
            return true;
        }

        public override IEnumerable<string> GetDynamicMemberNames() => _items.Select(x => x.Key);

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        private int IndexOf(string key) => _items.FindIndex(x => string.Equals(x.Key, key, StringComparison.Ordinal));
    }
}
