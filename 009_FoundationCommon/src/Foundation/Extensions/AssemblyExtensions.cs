using System;
using System.Diagnostics;
using System.Reflection;
using Foundation.Annotations;

namespace Foundation.Extensions
{
    public static class AssemblyExtensions
    {
        #region Private fields

        private static readonly Version AssemblyUndefinedVersion = new Version(0, 0, 0, 0);

        #endregion

        #region Public properties

        public static Version UndefinedVersion => AssemblyUndefinedVersion;

        #endregion

        #region Public methods

        public static int ToAppVersionInt32(this Version version)
        {
            Check.NotNull(version, nameof(version));
            // Packs major, minor and build as decimal digit groups: 1.2.3 gives 1*10000 + 2*100 +
            // 3 = 10203. Version stores an unset component as -1, so Math.Max turns it into 0 and
            // 1.2 gives 10200.
            return Math.Max(version.Major, 0) * 10_000 + Math.Max(version.Minor, 0) * 100 + Math.Max(version.Build, 0);
        }

        public static string GetProductName(this Assembly assembly)
        {
            Check.NotNull(assembly, nameof(assembly));
            var assemblyLocation = assembly.Location;
            // Without a location there is no file to read version data from.
            if (assemblyLocation == null)
            {
                return string.Empty;
            }
            // Failures from GetVersionInfo, such as a missing file or an empty path, are caught
            // below and fall through to the empty result.
            try
            {
                return FileVersionInfo.GetVersionInfo(assemblyLocation).ProductName;
            }
            catch (SystemException)
            {
            }
            return string.Empty;
        }

        public static Version GetFileVersion(this Assembly assembly)
        {
            Check.NotNull(assembly, nameof(assembly));
            var assemblyLocation = assembly.Location;
            if (assemblyLocation == null)
            {
                return UndefinedVersion;
            }
            try
            {
                var assemblyVersionInfo = FileVersionInfo.GetVersionInfo(assemblyLocation);
                // Uses all four file version parts, including the private part.
                return new Version(assemblyVersionInfo.FileMajorPart, assemblyVersionInfo.FileMinorPart, assemblyVersionInfo.FileBuildPart, assemblyVersionInfo.FilePrivatePart);
            }
            catch (SystemException)
            {
            }
            return UndefinedVersion;
        }

        public static Version GetFileVersionShort(this Assembly assembly)
        {
            Check.NotNull(assembly, nameof(assembly));
            var assemblyLocation = assembly.Location;
            if (assemblyLocation == null)
            {
                return UndefinedVersion;
            }
            try
            {
                var assemblyVersionInfo = FileVersionInfo.GetVersionInfo(assemblyLocation);
                // Same as GetFileVersion but without the private part, giving a three-part
                // Version.
                return new Version(assemblyVersionInfo.FileMajorPart, assemblyVersionInfo.FileMinorPart, assemblyVersionInfo.FileBuildPart);
            }
            catch (SystemException)
            {
            }
            return UndefinedVersion;
        }

        public static Version GetProductVersion(this Assembly assembly)
        {
            Check.NotNull(assembly, nameof(assembly));
            var assemblyLocation = assembly.Location;
            if (assemblyLocation == null)
            {
                return UndefinedVersion;
            }
            try
            {
                var assemblyVersionInfo = FileVersionInfo.GetVersionInfo(assemblyLocation);
                // Built from the product version fields rather than the file version fields.
                return new Version(assemblyVersionInfo.ProductMajorPart, assemblyVersionInfo.ProductMinorPart, assemblyVersionInfo.ProductBuildPart, assemblyVersionInfo.ProductPrivatePart);
            }
            catch (SystemException)
            {
            }
            return UndefinedVersion;
        }

        public static Version GetProductVersionShort(this Assembly assembly)
        {
            Check.NotNull(assembly, nameof(assembly));
            var assemblyLocation = assembly.Location;
            if (assemblyLocation == null)
            {
                return UndefinedVersion;
            }
            try
            {
                var assemblyVersionInfo = FileVersionInfo.GetVersionInfo(assemblyLocation);
                // Three-part product version; the private part is read separately by
                // GetProductRelease.
                return new Version(assemblyVersionInfo.ProductMajorPart, assemblyVersionInfo.ProductMinorPart, assemblyVersionInfo.ProductBuildPart);
            }
            catch (SystemException)
            {
            }
            return UndefinedVersion;
        }

        public static int GetProductRelease(this Assembly assembly)
        {
            Check.NotNull(assembly, nameof(assembly));
            // Unlike the other getters, this one has no null-location check and catches every
            // exception, returning 0 when the private product part cannot be read.
            try
            {
                return FileVersionInfo.GetVersionInfo(assembly.Location).ProductPrivatePart;
            }
            catch
            {
                return 0;
            }
        }

        public static string GetAssemblyVersion(this Assembly assembly, int fieldCount = 4)
        {
            Check.NotNull(assembly, nameof(assembly));
            return assembly.GetName().Version.ToString(fieldCount);
        }

        #endregion
    }
}
