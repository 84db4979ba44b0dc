using System;
using System.Collections.Generic;
using Foundation.Common.Data;

namespace Foundation.Vpn.Sdk
{
    /// <summary>
    /// The product that runs: its names, version and identity.
    /// </summary>
    public interface IProductInstance
    {
        string FullImageName { get; }

        string DisplayName { get; }

        string PrimaryCanonicalName { get; }

        ICollection<string> AlternativeCanonicalNames { get; }

        string Brand { get; }

        Version Version { get; }

        int Release { get; }

        string PackageId { get; }

        IValueProvider<string> Channel { get; }

        IValueProvider<string> ServiceDiscoveryChannel { get; }

        IValueProvider<string> Tag { get; }

        IValueProvider<string> DeviceHash { get; }
    }
}
