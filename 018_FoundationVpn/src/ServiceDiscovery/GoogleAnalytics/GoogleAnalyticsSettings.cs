/*
 * Analytics settings read from service discovery, with value equality so that a newly discovered
 * configuration can be compared with the current one. Equals, the operators and GetHashCode all
 * use the same three fields, treating the tracking id case-insensitively. A single static Default
 * instance, built in the static constructor, represents analytics turned off.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace Foundation.Vpn.ServiceDiscovery.GoogleAnalytics
{
    [DataContract(Name = "google_analytics", Namespace = "urn:sd")]
    public sealed class GoogleAnalyticsSettings : IEquatable<GoogleAnalyticsSettings>
    {
        /// <summary>
        /// Disabled, zero event cap and an empty tracking id. The empty id does not equal a null
        /// id, so Default differs from a deserialized section that has enabled=false and no
        /// tracking_id.
        /// </summary>
        public static readonly GoogleAnalyticsSettings Default;

        [DataMember(Name = "enabled", IsRequired = true)]
        public bool IsEnabled { get; internal set; }

        [DataMember(Name = "events_cap", IsRequired = false, EmitDefaultValue = false)]
        public long MaxEventsCap { get; internal set; }

        [DataMember(Name = "tracking_id", IsRequired = false, EmitDefaultValue = false)]
        public string TrackingId { get; internal set; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool operator ==(GoogleAnalyticsSettings left, GoogleAnalyticsSettings right)
        {
            // The static object.Equals returns true for two nulls and false for one null;
            // otherwise it calls the overridden Equals below.
            return Equals(left, right);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool operator !=(GoogleAnalyticsSettings left, GoogleAnalyticsSettings right)
        {
            return !Equals(left, right);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Equals(GoogleAnalyticsSettings other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The tracking ids "UA-1" and "ua-1" compare equal, and two null ids are also equal.
            return IsEnabled == other.IsEnabled
                && MaxEventsCap == other.MaxEventsCap
                && string.Equals(TrackingId, other.TrackingId, StringComparison.OrdinalIgnoreCase);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Any object that is not a GoogleAnalyticsSettings becomes null here and so compares
            // false.
            return Equals(obj as GoogleAnalyticsSettings);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = IsEnabled.GetHashCode();
                // Multiplying by 397 before the XOR mixes each field in. Inside unchecked, any
                // overflow wraps around instead of throwing.
                hashCode = (hashCode * 397) ^ MaxEventsCap.GetHashCode();
                // Uses the same case-insensitive comparer as Equals, so values that are equal also
                // hash alike. A null id adds 0.
                hashCode = (hashCode * 397) ^ (TrackingId != null ? StringComparer.OrdinalIgnoreCase.GetHashCode(TrackingId) : 0);
                return hashCode;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static GoogleAnalyticsSettings()
        {
            Default = new GoogleAnalyticsSettings
            {
                IsEnabled = false,
                MaxEventsCap = 0,
                TrackingId = string.Empty
            };
        }
    }
}
