using Foundation.Common.Extensions;
using Foundation.ServiceDiscovery;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Foundation.Vpn
{
    /// <summary>
    /// Vpn server domains data.
    /// </summary>
    public sealed class ServerDomains : IServerDomains, IEquatable<Section<ServersConfiguration>>
	{
		private readonly Section<ServersConfiguration> serversSection;
        private readonly IReadOnlyList<Uri> domains;
		private int index;

		/// <summary>
		/// Ctor
		/// </summary>
		/// <param name="serversSection">Servers configuration.</param>
		/// <exception cref="ArgumentNullException"></exception>
		public ServerDomains(Section<ServersConfiguration> serversSection)
		{
            Annotations.Check.NotNull(serversSection, nameof(serversSection));

            this.serversSection = serversSection;
            // Picks at most three domains in random order once per instance; fewer configured
            // domains give a shorter list, and none gives an empty one.
            this.domains = this.serversSection.Value.Domains.Shuffle().Take(3).ToReadOnlyList();
            this.index = 0;
        }

        /// <summary>
        /// Gets configuraton data.
        /// </summary>
        public ISection ConfigData => this.serversSection;

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>True if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.</returns>
        public bool Equals(Section<ServersConfiguration> other)
        {
            // Equality compares against the configuration section, not another ServerDomains, so a
            // new instance is only needed when the configured domain list changes.
            if (ReferenceEquals(this.serversSection, other)) return true;
            if (other is null) return false;
            // Compares the full configured list in its order, not the shuffled subset of three.
            return this.serversSection.Value.Domains.SequenceEqual(other.Value.Domains);
        }

        /// <summary>
        /// Gets next vpn server in the list in a loop.
        /// </summary>
        /// <returns>Next vpn server in the list.</returns>
        /// <exception cref="VpnException"></exception>
        public Uri GetNextDomain()
        {
            // An empty configuration fails only when a domain is requested, not at construction.
            if (this.domains.Count == 0) throw new VpnException("No vpn server exists.");

            // Wraps around, e.g. with three domains calls return items 0, 1, 2, 0. The counter is
            // not synchronized across threads.
            return this.domains[this.index++ % this.domains.Count];
        }
    }
}
