using System;
using System.Buffers;
using System.IO;
using System.Linq;
using Foundation.Annotations;
using Foundation.Common.Interop;

namespace Foundation.Common.Shell.Uwp
{
    /// <summary>
    /// Uwp package.
    /// </summary>
    public sealed class UwpPackage
    {
        /// <summary>
        /// Application generic container SID for this package.
        /// </summary>
        // ReSharper disable once InconsistentNaming
        private readonly string APPLICATION_CONTAINER_SID;

        /// <summary>
        /// Application name.
        /// </summary>
        // ReSharper disable once InconsistentNaming
        private readonly string APPLICATION_NAME;

        /// <summary>
        /// Application logo.
        /// </summary>
        // ReSharper disable once InconsistentNaming.
        private readonly string APPLICATION_LOGO;

        /// <summary>
        /// Initializes a new instance of the <see cref="UwpPackage" /> class.
        /// </summary>
        /// <param name="fullName"> Full name. </param>
        /// <param name="familyName"> Family name. </param>
        /// <param name="location"> Location. </param>
        /// <param name="manifest"> Manifest. </param>
        public UwpPackage([NotNull] string fullName, [NotNull] string familyName, [NotNull] string location, [NotNull] UwpManifest manifest)
        {
            Check.NotNull(fullName, nameof(fullName));
            Check.NotNull(familyName, nameof(familyName));
            Check.NotNull(location, nameof(location));
            Check.NotNull(manifest, nameof(manifest));

            // The SID is derived from the family name, not from the full name.
            APPLICATION_CONTAINER_SID = PackageHelper.GetAppContainerSid(familyName);
            APPLICATION_NAME = GetPackageName(fullName, manifest.Name);
            APPLICATION_LOGO = GetLogoPath(location, manifest.Logo);
        }

        /// <summary>
        /// Gets the package Sid.
        /// </summary>
        public string Sid => APPLICATION_CONTAINER_SID;

        /// <summary>
        /// Gets the package name.
        /// </summary>
        public string Name => APPLICATION_NAME;

        /// <summary>
        /// Gets the logo URI.
        /// </summary>
        public string Logo => APPLICATION_LOGO;

        /// <summary>
        /// Gets the package name.
        /// </summary>
        /// <param name="fullName"> Package full name. </param>
        /// <param name="logoPath"> Logo path. </param>
        /// <returns> Package name. </returns>
        private static string GetPackageName([NotNull] string fullName, [NotNull] string logoPath)
        {
            // The second parameter receives the manifest display name, despite its name.
            fullName = Check.NotNull(fullName, nameof(fullName));
            logoPath = Check.NotNull(logoPath, nameof(logoPath));

            const string prefix = "ms-resource:";
            // Plain display names are returned unchanged; only ms-resource references are
            // resolved.
            if (!logoPath.StartsWith(prefix, StringComparison.InvariantCulture))
            {
                return logoPath;
            }

            var raw = logoPath.Substring(prefix.Length);
            if (raw.StartsWith("//", StringComparison.InvariantCulture))
            {
                raw = raw.Substring(2);
            }
            string source;
            if (raw.StartsWith("Resources/", StringComparison.InvariantCulture))
            {
                source = "ms-resource://" + raw;
            }
            else
            {
                source = "ms-resource:///Resources/" + raw;
            }

            // Builds an indirect string of the form "@{fullName? source}" for the package resource
            // lookup.
            return PackageHelper.GetIndirectString($"@{{{fullName}? {source}}}");
        }

        /// <summary>
        /// Get the logo path.
        /// </summary>
        /// <param name="path"> Path. </param>
        /// <param name="logoPath"> Logo path. </param>
        /// <returns> Path to the logo. </returns>
        private static string GetLogoPath([NotNull] string path, [NotNull] string logoPath)
        {
            Check.NotNull(path, nameof(path));
            logoPath = Check.NotNull(logoPath, nameof(logoPath));

            var nameWithoutExtension = Path.GetFileNameWithoutExtension(logoPath);
            var extension = Path.GetExtension(logoPath);
            // Matches files such as "Logo.scale-200.png" for "Logo.png", and returns null when
            // none exists.
            return Directory.EnumerateFiles(Path.Combine(path, Path.GetDirectoryName(logoPath)), nameWithoutExtension + ".*" + extension).FirstOrDefault();
        }
    }
}
