using System.Collections.Concurrent;
using System.Collections.Generic;
using Foundation.Annotations;

namespace Foundation.Common.Tracking.Distribution.Events
{
    /// <summary>
    /// Holds the global properties that every event carries; a property the event sets itself
    /// wins over a global one of the same name.
    /// </summary>
    public sealed class GlobalPropertiesEventBuilder : IEventBuilder
    {
        private readonly ConcurrentDictionary<string, object> properties = new ConcurrentDictionary<string, object>();

        public void AddGlobalProperty(string name, object value)
        {
            Check.NotNull(name, nameof(name));

            this.properties[name] = value;
        }

        public void AddGlobalProperties(IEnumerable<KeyValuePair<string, object>> globalProperties)
        {
            Check.NotNull(globalProperties, nameof(globalProperties));

            foreach (KeyValuePair<string, object> property in globalProperties)
            {
                this.AddGlobalProperty(property.Key, property.Value);
            }
        }

        public object GetGlobalProperty(string name)
        {
            Check.NotNull(name, nameof(name));

            return this.properties.TryGetValue(name, out object value) ? value : null;
        }

        public void Build(string eventName, IDictionary<string, object> eventProperties)
        {
            Check.NotNull(eventProperties, nameof(eventProperties));

            foreach (KeyValuePair<string, object> property in this.properties)
            {
                if (!eventProperties.ContainsKey(property.Key))
                {
                    eventProperties.Add(property.Key, property.Value);
                }
            }
        }
    }
}
