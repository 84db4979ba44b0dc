/*
 * Holds the names of disabled trackers, read from the required "disabled" contract member.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace Foundation.Vpn.ServiceDiscovery.Tracking
{
    [DataContract(Namespace = "urn:sd", Name = "tracking")]
    public sealed class TrackingSettings
    {
        [IgnoreDataMember] public ISet<string> DisabledTrackers { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

        /// <summary>
        /// The setter copies the incoming names into an immutable set that uses default string
        /// equality, so duplicates collapse and lookups are case-sensitive. The getter returns that
        /// same set.
        /// </summary>
        [DataMember(Name = "disabled", IsRequired = true)]
        internal ICollection<string> DisabledTrackersInternal
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return DisabledTrackers; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { DisabledTrackers = ImmutableHashSet.CreateRange(value); }
        }
    }
}
