using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Foundation.Vpn.ServiceDiscovery
{
    /// <summary>
    /// One discovered section: its metadata (key, parameters, expiry) and its resources.
    /// </summary>
    public sealed class Section
    {
        public Section(SectionMetadata metadata, JToken value)
        {
            Metadata = metadata;
            Value = value;
        }

        public SectionMetadata Metadata { get; }

        public JToken Value { get; }

        public T ExtractValue<T>()
        {
            try
            {
                return Value == null ? default(T) : Value.ToObject<T>();
            }
            catch (JsonException ex)
            {
                throw new SerializationException(ex.Message, ex);
            }
        }

        public override string ToString()
        {
            return Metadata?.Key + ": " + Value;
        }
    }

    public sealed class SectionMetadata
    {
        public static readonly IEqualityComparer<SectionMetadata> KeyComparer = new KeyEqualityComparer();

        private SectionMetadata(string key, JToken token)
        {
            Key = key;
            Token = token;
        }

        public string Key { get; }

        /// <summary>
        /// The section's parameters, sent with the query and kept with the answer.
        /// </summary>
        public JToken Token { get; }

        public TimeOffset ExpiresAt { get; set; }

        public static SectionMetadata Create(string key, JToken token = null)
        {
            return new SectionMetadata(key, token ?? new JObject());
        }

        private sealed class KeyEqualityComparer : IEqualityComparer<SectionMetadata>
        {
            public bool Equals(SectionMetadata x, SectionMetadata y)
            {
                return string.Equals(x?.Key, y?.Key, System.StringComparison.OrdinalIgnoreCase);
            }

            public int GetHashCode(SectionMetadata obj)
            {
                return obj.Key == null ? 0 : System.StringComparer.OrdinalIgnoreCase.GetHashCode(obj.Key);
            }
        }
    }

    /// <summary>
    /// Answers the sections asked for a location; the sources chain through NextSource.
    /// </summary>
    public interface IServiceDiscoverySource
    {
        Task<ICollection<Section>> QuerySections(VpnLocation virtualLocation, IReadOnlyCollection<SectionMetadata> items, CancellationToken cancellationToken);
    }
}
