/*
 * Data-contract entry pairing a domain with a flag that says whether traffic to it is excluded.
 * Equality and hashing look only at Domain, compared ordinally and case-insensitively, and ignore
 * Excluded.
 */
using System;
using System.Runtime.Serialization;
using Foundation.Annotations;

namespace Velbelor.Windows.Sdk.VpnConfiguration
{
    [DataContract]
    public sealed class ExcludedDomain : IEquatable<ExcludedDomain>
    {

        public ExcludedDomain()
        {}

        /// <summary>
        /// Copies both members, so the copy is equal to the source and keeps its flag.
        /// </summary>
        public ExcludedDomain(ExcludedDomain other)
        {
            Check.NotNull(other, nameof(other));

            Domain = other.Domain;
            Excluded = other.Excluded;
        }

        [DataMember]
        public string Domain { get; set; }
        [DataMember]
        public bool Excluded { get; set; }
        
        public static        bool operator ==(ExcludedDomain left, ExcludedDomain right) => Equals(left, right);
        public static        bool operator !=(ExcludedDomain left, ExcludedDomain right) => !Equals(left, right);
        public               bool Equals(ExcludedDomain other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return string.Equals(Domain, other.Domain, StringComparison.OrdinalIgnoreCase);
        }
        /// <summary>
        /// Calls the typed Equals on obj, so a null obj or one of another type gives false.
        /// </summary>
        public override      bool Equals(object obj) => (obj as ExcludedDomain)?.Equals(this) == true;
        /// <summary>
        /// Uses the same comparer as Equals, so "ABC" and "abc" hash alike; a null domain hashes to
        /// 0.
        /// </summary>
        public override      int GetHashCode() => Domain == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(Domain);
    }
}
