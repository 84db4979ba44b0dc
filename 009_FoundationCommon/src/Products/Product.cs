/*
 * Pairs a registry key name with its own copy of that key's values. Copying in the constructor
 * means later changes to the caller's dictionary do not show through, and Properties exposes the
 * copy read-only.
 */
using System.Collections.Generic;

namespace Foundation.Common.Products
{
    public sealed class Product
    {
        private readonly Dictionary<string, object> _properties;
        private readonly string _keyName;

        public Product(string keyName, IDictionary<string, object> properties)
        {
            _keyName = keyName;
            _properties = new Dictionary<string, object>(properties);
        }

        public string KeyName => _keyName;

        public IReadOnlyDictionary<string, object> Properties => _properties;
    }
}
