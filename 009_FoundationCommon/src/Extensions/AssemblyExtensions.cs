/*
 * Reads version and product data of an assembly, mostly from the Win32 version resource of its
 * file through FileVersionInfo. Each reader takes Assembly.Location and returns a fallback (empty
 * string, UndefinedVersion or 0) when the location is null or the lookup throws; otherwise it
 * builds the result from the resource parts. GetAssemblyVersion instead uses the version in the
 * assembly name, and ToAppVersionInt32 packs a Version into one integer.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using Foundation.Annotations;

namespace Foundation.Common.Extensions {
    using Assembly = System.Reflection.Assembly;

    public static class AssemblyExtensions {
        private static readonly Version _undefinedVersion = new Version(0, 0, 0, 0);

        /// <summary>
        /// Create int version of application version. For example: if version = 1.9.0 -> result = 10900
        /// </summary>
        /// <param name="version">Application version.</param>
        /// <returns>Int version of application version.</returns>
        public static int ToAppVersionInt32(this Version version) {
            Check.NotNull(version, nameof(version));
            // Unset parts are -1 in Version and clamp to 0; e.g. new Version(2, 3) gives 2*10000 +
            // 3*100 + 0 = 20300.
            return Math.Max(version.Major, 0) * 10000 + Math.Max(version.Minor, 0) * 100 + Math.Max(version.Build, 0);
        }

        public static Version UndefinedVersion {
            get { return _undefinedVersion; }
        }

        public static string GetProductName(this Assembly assembly) {
            Check.NotNull(assembly, nameof(assembly));
            var location = assembly.Location;
            if (location is null) {
                return string.Empty;
            }

            // A SystemException from the lookup, such as one for a missing file, falls through to
            // the empty-string result.
            try {
                return FileVersionInfo.GetVersionInfo(location).ProductName;
            }
            catch (SystemException) {
            }
            return string.Empty;
        }

        public static Version GetFileVersion(this Assembly assembly) {
            Check.NotNull(assembly, nameof(assembly));
            var location = assembly.Location;
            if (location is null) {
                return UndefinedVersion;
            }

            try {
                var info = FileVersionInfo.GetVersionInfo(location);
                return new Version(info.FileMajorPart, info.FileMinorPart, info.FileBuildPart, info.FilePrivatePart);
            }
            catch (SystemException) {
            }
            return UndefinedVersion;
        }

        public static Version GetFileVersionShort(this Assembly assembly) {
            Check.NotNull(assembly, nameof(assembly));
            var location = assembly.Location;
            if (location is null) {
                return UndefinedVersion;
            }

            try {
                var info = FileVersionInfo.GetVersionInfo(location);
                // The three-part constructor leaves Revision at -1, so ToString yields only three
                // fields, e.g. 1.2.3.
                return new Version(info.FileMajorPart, info.FileMinorPart, info.FileBuildPart);
            }
            catch (SystemException) {
            }
            return UndefinedVersion;
        }

        public static Version GetProductVersion(this Assembly assembly) {
            Check.NotNull(assembly, nameof(assembly));
            var location = assembly.Location;
            if (location is null) {
                return UndefinedVersion;
            }

            try {
                var info = FileVersionInfo.GetVersionInfo(location);
                // Product parts come from the product version of the resource, which can differ
                // from the file version read above.
                return new Version(info.ProductMajorPart, info.ProductMinorPart, info.ProductBuildPart, info.ProductPrivatePart);
            }
            catch (SystemException) {
            }
            return UndefinedVersion;
        }

        public static Version GetProductVersionShort(this Assembly assembly) {
            Check.NotNull(assembly, nameof(assembly));
            var location = assembly.Location;
            if (location is null) {
                return UndefinedVersion;
            }

            try {
                var info = FileVersionInfo.GetVersionInfo(location);
                return new Version(info.ProductMajorPart, info.ProductMinorPart, info.ProductBuildPart);
            }
            catch (SystemException) {
            }
            return UndefinedVersion;
        }

        public static int GetProductRelease(this Assembly assembly) {
            Check.NotNull(assembly, nameof(assembly));
            try {
                // Location is not tested for null here; any exception at all yields 0.
                return FileVersionInfo.GetVersionInfo(assembly.Location).ProductPrivatePart;
            }
            catch {
                return 0;
            }
        }

        public static string GetAssemblyVersion(this Assembly assembly, int fieldCount = 4) {
            Check.NotNull(assembly, nameof(assembly));
            return assembly.GetName().Version.ToString(fieldCount);
        }
    }
}
