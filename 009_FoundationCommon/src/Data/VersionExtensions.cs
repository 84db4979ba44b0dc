using System;

using JetBrains.Annotations;
using Foundation.Annotations;

namespace Foundation.Common.Data
{
    public static class VersionExtensions
    {
        [Pure]
        public static Version ToShort([NotNull] this Version version)
        {
            Annotations.Check.NotNull(version, nameof(version));

            // Build is -1 when unset, and the three-argument constructor would throw on it, so 1.2
            // stays 1.2.
            if (version.Build < 0)
                return new Version(version.Major, version.Minor);

            return new Version(
                version.Major,
                version.Minor,
                version.Build);
        }
    }
}
