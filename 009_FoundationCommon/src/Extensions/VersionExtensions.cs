using System;
using Foundation.Annotations;

namespace Foundation.Common.Extensions
{
    /// <summary>
    /// Version Extensions
    /// </summary>
    public static class VersionExtensions
    {
        /// <summary>
        /// Shortens the version.
        /// </summary>
        /// <param name="version">The version.</param>
        /// <returns></returns>
        public static Version ToShort(this Version version)
        {
            Check.NotNull(version, nameof(version));

            // Build is -1 when the version was made from only two parts, and the Version
            // constructor rejects a negative build.
            if (version.Build < 0)
            {
                return new Version(version.Major, version.Minor);
            }

            return new Version(version.Major, version.Minor, version.Build);
        }
    }
}
