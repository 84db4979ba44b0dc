/*
 * Keeps a tree of settings read from JSON. Each container holds a JObject document, creates child
 * containers and typed value providers the first time they are requested, and caches them by
 * case-insensitive name. Assigning a new document passes the matching property to every cached
 * child and item. Assigning null clears them all but keeps them cached. Each container guards its
 * caches and document with its own lock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using Foundation;
using Foundation.Annotations;
using Foundation.Common.Data;
using Foundation.Common.Extensions;
using Microsoft.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;

namespace Foundation.Common.Debugging {
    public class QuirkContainer {
        internal QuirkContainer(string key) {
            Key = key;
        }

        /// <summary>
        /// Empty until a document is assigned; names keep the casing used in the document.
        /// </summary>
        public IEnumerable<string> PropertyNames => _document?.Properties().Select(p => p.Name) ?? Enumerable.Empty<string>();

        private string Key { get; }

        public QuirkContainer this[string container] {
            get {
                Check.NotEmpty(container, nameof(container));

                lock (_sync) {
                    if (_containers.TryGetValue(container, out var child))
                        return child;

                    child = new QuirkContainer(container);
                    // The child is created and cached even when the property is missing or is not
                    // an object, and then has no document until a later AssignDocument.
                    if (_document is { } d
                     && d.TryGetValue(container, StringComparison.OrdinalIgnoreCase, out var childDoc)
                     && childDoc.Type == JTokenType.Object)
                        child.AssignDocument((JObject)childDoc);

                    _containers.Add(container, child);

                    return child;
                }
            }
        }

        public IValueProvider<T> Get<T>(string key) {
            lock (_sync) {
                // The cache is keyed by name only, so asking for a cached key with a different T
                // returns a ViewAs<T> view of the existing item.
                if (_items.TryGetValue(key, out var item))
                    return item.ViewAs<T>();

                var itm = new QuirkItem<T>(key);
                if (_document is { } d && d.TryGetValue(key, StringComparison.OrdinalIgnoreCase, out var jtoken))
                    itm.AssignValue(jtoken);
                _items.Add(key, itm);
                return itm;
            }
        }

        /// <summary>
        /// Enumerable.Contains with no comparer matches names case-sensitively, unlike the caches
        /// and lookups in this class.
        /// </summary>
        public bool Contains(string key) => PropertyNames.Contains(key);

        internal void AssignDocument(JObject? document) {
            lock (_sync) {
                _document = document;
                // The null goes down the whole tree, so every cached child and item loses its
                // value.
                if (document == null) {
                    foreach (var child in _containers.Values)
                        child.AssignDocument(null);

                    foreach (var item in _items.Values)
                        item.AssignValue(null);

                    return;
                }

                foreach (var (propertyName, activeContainer) in _containers) {
                    // Lookup ignores case, so a cached "Timeout" matches a "timeout" property.
                    var jtoken = document.TryGetValue(propertyName, StringComparison.OrdinalIgnoreCase, out var protoToken) ? protoToken : null;
                    // A non-object value is logged, and the as-cast then turns it into null, which
                    // clears that child.
                    if (jtoken != null && jtoken.Type != JTokenType.Object)
                        _log.Warn(CultureInfo.InvariantCulture, "Invalid value for '{0}:{1}' encountered: expected JSON object, got {2}", Key, propertyName, jtoken.Type);

                    activeContainer.AssignDocument(jtoken as JObject);
                }

                foreach (var (propertyName, activeItem) in _items) {
                    var jtoken = document.TryGetValue(propertyName, StringComparison.OrdinalIgnoreCase, out var protoToken) ? protoToken : null;
                    // Items take any token type, and a missing property gives them null.
                    activeItem.AssignValue(jtoken);
                }
            }
        }

        private static readonly ILogger _log = LogManager.GetCurrentClassLogger();

        private readonly object                                 _sync       = new object();
        /// <summary>
        /// These keys ignore case, matching the document lookups.
        /// </summary>
        private readonly IDictionary<string, QuirkContainer>    _containers = new Dictionary<string, QuirkContainer>(StringComparer.OrdinalIgnoreCase);
        private readonly IDictionary<string, IQuirkItem> _items      = new Dictionary<string, IQuirkItem>(StringComparer.OrdinalIgnoreCase);

        private JObject? _document;
    }
}
