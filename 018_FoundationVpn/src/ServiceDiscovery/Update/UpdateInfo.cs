using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using JetBrains.Annotations;
using Foundation.Annotations;

namespace Foundation.Vpn.ServiceDiscovery.Update
{
    /// <summary>
    /// Describes one available update. The critical, version, size, hash and uri fields must be
    /// present in the payload or deserialization fails.
    /// </summary>
    [DataContract(Name = "update_info", Namespace = "urn:sd")]
    public sealed class UpdateInfo : IEquatable<UpdateInfo>
    {
        /// <summary>
        /// Shared "no update" value: not critical, version 0.0, size 0, empty hash and no location.
        /// </summary>
        public static readonly UpdateInfo Default = new UpdateInfo(false, new Version(), 0, string.Empty, null);
        /// <summary>
        /// A single comparer supplies both Equals and GetHashCode, so the two stay consistent.
        /// </summary>
        private static readonly IEqualityComparer<UpdateInfo> EqualityComparer = new LocalEqualityComparer();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public UpdateInfo() {}

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal UpdateInfo(bool isCritical, Version version, int size, string hash, Uri uri)
        {
            IsCritical = isCritical;
            Version = version;
            Size = size;
            Hash = hash;
            Uri = uri;
        }

        [DataMember(Name = "critical", IsRequired = true)]
        public bool IsCritical { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

        /// <summary>
        /// Set only through VersionInternal or the constructor, never serialized directly.
        /// </summary>
        [IgnoreDataMember]
        public Version Version { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }


        /// <summary>
        /// A version string that cannot be parsed becomes 0.0 instead of failing deserialization.
        /// Reading it back fails if Version is null.
        /// </summary>
        [DataMember(Name = "version", IsRequired = true)]
        internal string VersionInternal { [MethodImpl(MethodImplOptions.NoInlining)] get { return Version.ToString(); } [MethodImpl(MethodImplOptions.NoInlining)] set { Version tmp; Version = Version.TryParse(value, out tmp) ? tmp : new Version(); } }

        [DataMember(Name = "size", IsRequired = true)]
        public int Size { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] internal set; }

        [DataMember(Name = "hash", IsRequired = true)]
        public string Hash { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] internal set; }

        [DataMember(Name = "uri", IsRequired = true)]
        public Uri Uri { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] internal set; }

        /// <summary>
        /// Optional; when absent from the payload it stays TimeSpan.Zero.
        /// </summary>
        public TimeSpan InstallTimeAbstinence { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

        public TimeSpan UpdateTimeAbstinence { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

        /// <summary>
        /// Serialized in whole seconds; fractions are truncated when written out.
        /// </summary>
        [DataMember(Name = "install_time_abstinence")]
        internal long InstallTimeAbstinenceSeconds { [MethodImpl(MethodImplOptions.NoInlining)] get { return (long) InstallTimeAbstinence.TotalSeconds; } [MethodImpl(MethodImplOptions.NoInlining)] set { InstallTimeAbstinence = TimeSpan.FromSeconds(value); } }

        [DataMember(Name = "update_time_abstinence")]
        internal long UpdateTimeAbstinenceSeconds { [MethodImpl(MethodImplOptions.NoInlining)] get { return (long) UpdateTimeAbstinence.TotalSeconds; } [MethodImpl(MethodImplOptions.NoInlining)] set { UpdateTimeAbstinence = TimeSpan.FromSeconds(value); } }

        /// <summary>
        /// Goes through object.Equals, so two nulls compare equal and null against an instance
        /// compares unequal.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool operator ==(UpdateInfo left, UpdateInfo right)
        {
            return Equals(left, right);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool operator !=(UpdateInfo left, UpdateInfo right)
        {
            return !Equals(left, right);
        }

        /// <summary>
        /// Indicates whether this instance and a specified object are equal.
        /// </summary>
        /// <returns>
        /// true if <paramref name="obj">obj></paramref> and this instance are the same type and represent the same value; otherwise, false.
        /// </returns>
        /// <param name="obj">Another object to compare to. </param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool Equals(object obj)
        {
            // Any other type, or null, compares unequal.
            var other = obj as UpdateInfo;
            return other != null && Equals(other);
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        /// <returns>
        /// A 32-bit signed integer that is the hash code for this instance.
        /// </returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int GetHashCode()
        {
            // Only the fields used by Equals feed the hash. The abstinence intervals are left out,
            // so they do not affect equality.
            return EqualityComparer.GetHashCode(this);
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // The update abstinence entry is listed twice.
            string[] pieces =
            {
                string.Format(ConfigurationValues.Updateserver.IsCritical + "={0}", IsCritical),
                string.Format(ConfigurationValues.Updateserver.Version + "={0}", Version),
                string.Format(ConfigurationValues.Updateserver.Size + "={0}", Size),
                "hash=" + Hash,
                string.Format(ConfigurationValues.Updateserver.Uri + "={0}", Uri),
                string.Format(ConfigurationValues.Updateserver.InstallTimeAbstinence + "={0}", InstallTimeAbstinenceSeconds),
                string.Format(ConfigurationValues.Updateserver.UpdateTimeAbstinence + "={0}", UpdateTimeAbstinenceSeconds),
                string.Format(ConfigurationValues.Updateserver.UpdateTimeAbstinence + "={0}", UpdateTimeAbstinenceSeconds)
            };
            return "(" + string.Join(", ", pieces) + ")";
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <returns>
        /// true if the current object is equal to the <paramref name="other">other</paramref> parameter; otherwise, false.
        /// </returns>
        /// <param name="other">An object to compare with this object.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Equals([CanBeNull] UpdateInfo other)
        {
            return EqualityComparer.Equals(this, other);
        }

        /// <summary>
        /// Compares updates by criticality, version, size, hash and location only.
        /// </summary>
        private sealed class LocalEqualityComparer : IEqualityComparer<UpdateInfo>
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            public bool Equals(UpdateInfo x, UpdateInfo y)
            {
                // Covers the case where both are null, as well as the same instance.
                if (ReferenceEquals(x, y))
                {
                    return true;
                }
                if (ReferenceEquals(x, null) || ReferenceEquals(y, null))
                {
                    return false;
                }
                // The hash is compared case-insensitively, so "AB12" equals "ab12".
                return x.IsCritical == y.IsCritical && x.Version == y.Version && x.Size == y.Size && string.Compare(x.Hash, y.Hash, StringComparison.OrdinalIgnoreCase) == 0 && x.Uri == y.Uri;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public int GetHashCode([NotNull] UpdateInfo obj)
            {
                // Throws on null rather than returning a hash code for it.
                Check.NotNull(obj, "obj");
                unchecked
                {
                    // Combines the fields with multiplier 397; unchecked lets the products wrap
                    // instead of throwing on overflow.
                    var hashCode = (obj.IsCritical.GetHashCode()*397) ^ (obj.Version != null ? obj.Version.GetHashCode() : 0);
                    hashCode = (hashCode*397) ^ obj.Size;
                    // The hash code ignores the string's case, matching Equals, so two instances
                    // that differ only in hash case get the same hash code.
                    hashCode = (hashCode*397) ^ (obj.Hash != null ? StringComparer.OrdinalIgnoreCase.GetHashCode(obj.Hash) : 0);
                    hashCode = (hashCode*397) ^ (obj.Uri != null ? obj.Uri.GetHashCode() : 0);
                    return hashCode;
                }
            }
        }
    }
}
