using System;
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
    [DataContract(Name = "section", Namespace = "urn:sd")]
    public sealed class Section
    {
        public Section(SectionMetadata metadata, JToken value)
        {
            Metadata = metadata;
            Value = value;
        }

        [DataMember(Name = "metadata")]
        public SectionMetadata Metadata { get; private set; }

        public JToken Value { get; private set; }

        /// <summary>
        /// The value as JSON text, the form the cache stores it in.
        /// </summary>
        [DataMember(Name = "value")]
        private string ValueText
        {
            get => Value?.ToString(Formatting.None);
            set => Value = value == null ? null : JToken.Parse(value);
        }

        public bool HasValue => ValueType != JTokenType.None;

        /// <summary>
        /// None when the section carries no value (a section the source had nothing newer for).
        /// </summary>
        public JTokenType ValueType => Value == null ? JTokenType.None : Value.Type;

        public Section CloneWithValue(JToken value)
        {
            return new Section(Metadata, value);
        }

        internal JToken ExtractObjectInternal(bool clone)
        {
            return clone ? Value?.DeepClone() : Value;
        }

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

    [DataContract(Name = "section_metadata", Namespace = "urn:sd")]
    public sealed class SectionMetadata
    {
        public static readonly IEqualityComparer<SectionMetadata> KeyComparer = new KeyEqualityComparer();

        private SectionMetadata(string key, JToken token)
        {
            Key = key;
            Token = token;
        }

        [DataMember(Name = "key")]
        public string Key { get; private set; }

        /// <summary>
        /// The section's parameters, sent with the query and kept with the answer.
        /// </summary>
        public JToken Token { get; private set; }

        public TimeOffset ExpiresAt { get; set; }

        [DataMember(Name = "token")]
        private string TokenText
        {
            get => Token?.ToString(Formatting.None);
            set => Token = value == null ? null : JToken.Parse(value);
        }

        [DataMember(Name = "expires_at")]
        private DateTimeOffset ExpiresAtValue
        {
            get => ExpiresAt ?? DateTimeOffset.MinValue;
            set => ExpiresAt = value;
        }

        public string Id { get; set; }

        public TimeOffset GeneratedAt { get; set; }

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
