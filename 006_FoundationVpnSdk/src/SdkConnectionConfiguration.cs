/*
 * Holds immutable settings for an SDK connection: domain, device hash and product version, plus an
 * optional primary network interface set through an initializer. The constructor checks that the
 * domain and version are not null and that the hash is not empty. ToString writes the members out
 * by hand in a fixed order.
 */
using System;
using System.Net.NetworkInformation;
using System.Text;
using Foundation.Annotations;

namespace Foundation.Vpn.Sdk
{
    internal sealed record SdkConnectionConfiguration : ISdkConnectionConfiguration
    {
        public SdkConnectionConfiguration(Uri domain, string deviceHash, Version productVersion)
        {
            Check.NotNull(domain, nameof(domain));
            Check.NotEmpty(deviceHash, nameof(deviceHash));
            Check.NotNull(productVersion, nameof(productVersion));
            
            Domain         = domain;
            DeviceHash     = deviceHash;
            ProductVersion = productVersion;
        }

        public Uri                     Domain                 { get; }
        public string                  DeviceHash             { get; }
        public Version                 ProductVersion         { get; }
        public NetworkInterface        PrimaryNetworkInterface { get; init; }

        public override string ToString()
        {
            var builder = new StringBuilder();

            builder.Append("SdkConnectionConfiguration");
            builder.Append(" { ");

            // PrintMembers always returns true, so the space before the closing brace is always
            // added.
            if (PrintMembers(builder))
            {
                builder.Append(' ');
            }

            builder.Append('}');

            return builder.ToString();
        }

        private bool PrintMembers(StringBuilder builder)
        {
            builder.Append("Domain = ");
            builder.Append(Domain);
            builder.Append(", DeviceHash = ");
            builder.Append(DeviceHash);
            builder.Append(", ProductVersion = ");
            builder.Append(ProductVersion);
            builder.Append(", PrimaryNetworkInterface = ");
            // A null interface appends nothing, which leaves the label followed by the closing
            // space.
            builder.Append(PrimaryNetworkInterface);
            
            return true;
        }
    }
}
