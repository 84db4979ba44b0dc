using System;
using System.Collections.Immutable;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using JetBrains.Annotations;
using Foundation.Annotations;
using Foundation.Extensions;

namespace Foundation.Vpn.ServiceDiscovery.Update
{
    /// <summary>
    /// Data contract for the update section; every member is optional, so any field absent from the
    /// payload keeps its constructor value or is repaired in OnDeserialized.
    /// </summary>
    [DataContract(Name = "update", Namespace = "urn:sd")]
    public sealed class UpdateAppConfiguration
    {
        /// <summary>
        /// Shared default values: checks every 30 seconds with the tunnel up and every 14400
        /// seconds (4 hours) with it down, 2 download tries, 10 kept attempts, and no trusted
        /// thumbprints.
        /// </summary>
        private static readonly UpdateAppConfiguration Instance = new UpdateAppConfiguration
        {
            UpdateCheckIntervalSeconds = 30,
            OutOfTunnelUpdateCheckIntervalSeconds = (long) TimeSpan.FromHours(4).TotalSeconds,
            MaxDownloadUpdateTries = 2,
            AttemptsToKeep = 10,
            UpdateFilename = ConfigurationValues.UpdateApp.DefaultUpdateExeName,
            Thumbprints = new string[0]
        };

        /// <summary>
        /// Reads the default configuration.
        /// </summary>
        [NotNull]
        public static UpdateAppConfiguration Default
        {
            // Always returns the same instance, so callers share one object; its setters are not
            // public, which keeps it from being changed outside this assembly.
            [MethodImpl(MethodImplOptions.NoInlining)] get { return Instance; }
        }

        /// <summary>
        /// Reads the configured maximum number of download update tries before declaring an error.
        /// </summary>
        [DataMember(Name = "max-download-update-tries", IsRequired = false)]
        public int MaxDownloadUpdateTries { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] internal set; }

        /// <summary>
        /// Reads the configured number of failed attempts that are retained for diagnostic purposes.
        /// </summary>
        [DataMember(Name = "attempts-to-keep", IsRequired = false)]
        public int AttemptsToKeep { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] internal set; }

        /// <summary>
        /// Reads the configured name for the update executable that is downloaded. The name has no real semantic effect, except that it is actually just a name.
        /// </summary>
        /// <value>The name of the update filename.</value>
        [DataMember(Name = "update-filename", IsRequired = false)]
        public string UpdateFilename { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] internal set; }

        /// <summary>
        /// Reads the default interval between checks whether an update is available while the tunnel is up.
        /// </summary>
        [IgnoreDataMember]
        public TimeSpan UpdateCheckInterval { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

        /// <summary>
        /// Reads the default interval between checks whether an update is available while the tunnel is down.
        /// </summary>
        [IgnoreDataMember]
        public TimeSpan OutOfTunnelUpdateCheckInterval { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }


        /// <summary>
        /// Reads the default interval between checks whether an update is available while the tunnel is up.
        /// </summary>
        [DataMember(Name = "update-check-interval", IsRequired = false)]
        internal long UpdateCheckIntervalSeconds { [MethodImpl(MethodImplOptions.NoInlining)] get { return (long) UpdateCheckInterval.TotalSeconds; } [MethodImpl(MethodImplOptions.NoInlining)] set { UpdateCheckInterval = TimeSpan.FromSeconds(value); } }

        /// <summary>
        /// Reads the default interval between checks whether an update is available while the tunnel is down.
        /// </summary>
        [DataMember(Name = "out-of-tunnel-check-interval", IsRequired = false)]
        internal long OutOfTunnelUpdateCheckIntervalSeconds { [MethodImpl(MethodImplOptions.NoInlining)] get { return (long) OutOfTunnelUpdateCheckInterval.TotalSeconds; } [MethodImpl(MethodImplOptions.NoInlining)] set { OutOfTunnelUpdateCheckInterval = TimeSpan.FromSeconds(value); } }

        /// <summary>
        /// Reads the configured list of thumbprints for certificates used to sign downloaded updates.
        /// </summary>
        /// <value>The certificate thumbprints.</value>
        [IgnoreDataMember]
        public IImmutableSet<string> CertificateThumbprints { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

        /// <summary>
        /// Serialized view of CertificateThumbprints. Reading yields an empty array when the set is
        /// null; writing null yields an empty set, and duplicate thumbprints collapse into one
        /// entry.
        /// </summary>
        [DataMember(Name = "thumbprints", IsRequired = false)]
        internal string[] Thumbprints { [MethodImpl(MethodImplOptions.NoInlining)] get { return CertificateThumbprints?.ToArray() ?? new string[0]; } [MethodImpl(MethodImplOptions.NoInlining)] set { CertificateThumbprints = value != null ? ImmutableHashSet.CreateRange(value) : ImmutableHashSet<string>.Empty; } }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // Intervals are written as whole seconds through the serialized properties, so a
            // fractional interval is truncated, for example 90.7 s is shown as 90.
            string[] pieces =
            {
                $"{ConfigurationElements.Update.UpdateCheckInterval}={UpdateCheckIntervalSeconds}",
                $"{ConfigurationElements.Update.OutOfTunnelUpdateCheckInterval}={OutOfTunnelUpdateCheckIntervalSeconds}",
                $"{ConfigurationElements.Update.MaxDownloadUpdateTries}={MaxDownloadUpdateTries}",
                $"{ConfigurationElements.Update.AttemptsToKeep}={AttemptsToKeep}",
                "update-filename=" + UpdateFilename,
                "thumbprints=" + Thumbprints.Format()
            };
            // Produces text such as "(name=30, name=14400, ...)" for diagnostics.
            return "(" + string.Join(", ", pieces) + ")";
        }

        /// <summary>
        /// Invoked after deserialization and ensures that certain fields have meaningful values.
        /// </summary>
        [OnDeserialized, MethodImpl(MethodImplOptions.NoInlining)]
        private void OnDeserialized(StreamingContext context)
        {
            // A missing or blank file name falls back to the default installer name, so later code
            // always has a usable name.
            if (string.IsNullOrWhiteSpace(UpdateFilename))
            {
                UpdateFilename = ConfigurationValues.UpdateApp.DefaultUpdateExeName;
            }

            // The thumbprints member is optional, and when it is absent its setter never runs;
            // this keeps the set non-null, and an empty set means no signing certificate is
            // listed.
            if (CertificateThumbprints == null)
            {
                CertificateThumbprints = ImmutableHashSet<string>.Empty;
            }
        }
    }
}
