using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Runtime.Serialization;
using Foundation.Annotations;

namespace Foundation.Vpn
{
    /// <summary>
    /// Represents a location strategy for VPN
    /// </summary>
    [Serializable]
    public sealed class VpnLocation :
        IEquatable<VpnLocation>,
        ISerializable
    {
        /// <summary>
        /// Auto strategy
        /// </summary>
        public const string Auto = "AUTO";

        /// <summary>
        /// Specifies location within the streaming category
        /// </summary>
        public const string Streaming = "STRM";

        /// <summary>
        /// Specifies location within the gaming category
        /// </summary>
        public const string Gaming = "GAME";

        /// <summary>
        /// The undefined location
        /// </summary>
        public static readonly VpnLocation Any;

        /// <summary>
        /// The location chosen when the user chose none: the optimal location, "OP" as the client
        /// lists it (a country-sized code, as the engine's authorization takes it)
        /// </summary>
        public static readonly VpnLocation Default;

        /// <summary>
        /// An empty set of locations ordered by code
        /// </summary>
        public static readonly ImmutableSortedSet<VpnLocation> EmptyLocations;

        /// <summary>
        /// Orders locations by code
        /// </summary>
        public static readonly IComparer<VpnLocation> OrderByCode;

        /// <summary>
        /// Compares locations by code, ignoring case
        /// </summary>
        public static readonly IEqualityComparer<VpnLocation> EqualityByCode;

        private readonly string _code;

        private ICollection<VpnLocation> _subLocations;

        static VpnLocation()
        {
            // Ordinal, case-sensitive ordering agrees with the case-insensitive equality only
            // because the public constructors upper-case every code.
            OrderByCode = Comparer<VpnLocation>.Create((x, y) => string.CompareOrdinal(x.Code, y.Code));
            EqualityByCode = new ByCode();
            EmptyLocations = ImmutableSortedSet<VpnLocation>.Empty.WithComparer(OrderByCode);
            // Any is created last because the private constructor reads EmptyLocations, which must
            // already be assigned by then.
            Any = new VpnLocation();
            Default = new VpnLocation("OP");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VpnLocation"/> class.
        /// </summary>
        /// <param name="code">The code.</param>
        public VpnLocation([NotNull] string code)
        {
            _code = Check.NotEmpty(code, nameof(code)).ToUpperInvariant();
            // Shares the one empty set, so a location with no sub-locations allocates nothing.
            SubLocations = EmptyLocations;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VpnLocation"/> class.
        /// </summary>
        /// <param name="code">The code.</param>
        /// <param name="subLocations">The codes of the sub locations.</param>
        public VpnLocation([NotNull] string code, [NotNull] [ItemNotNull] string[] subLocations)
        {
            _code = Check.NotEmpty(code, nameof(code)).ToUpperInvariant();
            Check.NotNull(subLocations, nameof(subLocations));

            // Each sub code is upper-cased by the single-code constructor, so "us" and "US"
            // collapse into one entry of the sorted set. Sub-locations created this way never have
            // sub-locations of their own.
            SubLocations = subLocations.Select(x => new VpnLocation(x)).ToImmutableSortedSet(OrderByCode);
        }

        // any
        private VpnLocation()
        {
            // This is the only path that leaves the code empty, because the public constructors
            // reject empty codes.
            _code = string.Empty;
            SubLocations = EmptyLocations;
        }

        private VpnLocation(
            [NotNull] SerializationInfo info,
            StreamingContext context)
        {
            // The stored code is taken as written, without the upper-casing or the empty check the
            // public constructors apply.
            _code = info.GetString(nameof(Code));
            // The value is null when the location was serialized with no sub-locations.
            var subLocations = (VpnLocation[])info.GetValue(nameof(SubLocations), typeof(VpnLocation[]));
            var sublocations = subLocations?.ToImmutableSortedSet(OrderByCode);
            if (sublocations == null)
            {
                sublocations = EmptyLocations;
            }

            SubLocations = sublocations;
        }

        /// <summary>
        /// Gets the code.
        /// </summary>
        [NotNull]
        public string Code
        {
            get
            {
                return _code;
            }
        }

        /// <summary>
        /// Gets the sub locations if any
        /// </summary>
        [NotNull]
        [ItemNotNull]
        public ICollection<VpnLocation> SubLocations
        {
            get
            {
                return _subLocations;
            }

            // Internal, so only code in this assembly can replace the collection after
            // construction. Callers must keep it non-null.
            internal set
            {
                _subLocations = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is defined.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is defined; otherwise, <c>false</c>.
        /// </value>
        public bool IsDefined
        {
            get
            {
                // Compares by reference, so only the single Any instance counts as undefined. A
                // deserialized location with an empty code is a separate instance and reports true
                // here, even though it equals Any by code.
                return !ReferenceEquals(this, Any);
            }
        }

        public static bool operator ==(
            VpnLocation left,
            VpnLocation right)
        {
            // Null-safe: two nulls compare equal, and null never equals a location.
            return EqualityByCode.Equals(left, right);
        }

        public static bool operator !=(
            VpnLocation left,
            VpnLocation right)
        {
            return !EqualityByCode.Equals(left, right);
        }

        /// <summary>
        /// Determines whether the location is a special one [STRM] [GAME] [_AUTO]
        /// </summary>
        /// <param name="code">The code to check</param>
        /// <returns>
        /// <c>true</c> if special code; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsSpecial(string code)
        {
            Check.NotNull(code, nameof(code));
            // Matches on the suffix, so a code such as "USSTRM" is special as well as the bare
            // constants. Case is ignored.
            return code.EndsWith("STRM", StringComparison.OrdinalIgnoreCase)
                   || code.EndsWith("GAME", StringComparison.OrdinalIgnoreCase)
                   || code.EndsWith("AUTO", StringComparison.OrdinalIgnoreCase);
        }

        public override bool Equals(object obj)
        {
            return EqualityByCode.Equals(this, obj as VpnLocation);
        }

        public override int GetHashCode()
        {
            return EqualityByCode.GetHashCode(this);
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString() => Code;

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        public bool Equals(VpnLocation other) => EqualityByCode.Equals(this, other);

        /// <summary>
        /// Stores the code and the sub locations of this instance in the
        /// <see cref="T:System.Runtime.Serialization.SerializationInfo" /> object.
        /// </summary>
        /// <param name="info">The serialization data to populate.</param>
        /// <param name="context">The destination of the serialization.</param>
        public void GetObjectData(
            [NotNull] SerializationInfo info,
            StreamingContext context)
        {
            info.AddValue(nameof(Code), Code);
            // An empty collection is written as null, and the deserializing constructor turns null
            // back into EmptyLocations.
            info.AddValue(
                nameof(SubLocations),
                SubLocations.Count == 0 ? null : SubLocations.ToArray());
        }

        private sealed class ByCode : EqualityComparer<VpnLocation>
        {
            public override bool Equals(VpnLocation c, VpnLocation e)
            {
                // This also covers both arguments being null, so two null locations compare equal.
                if (ReferenceEquals(c, e))
                {
                    return true;
                }

                // The casts to object keep this check from calling the overloaded == operator,
                // which would call back into this method.
                if ((object)c == null || (object)e == null)
                {
                    return false;
                }

                return string.Equals(c.Code, e.Code, StringComparison.OrdinalIgnoreCase);
            }

            public override int GetHashCode([NotNull] VpnLocation c)
            {
                Check.NotNull(c, nameof(c));
                // Hashes the exact code string, which stays consistent with the case-insensitive
                // Equals only while codes are stored upper-cased.
                return c.Code.GetHashCode();
            }
        }
    }
}
