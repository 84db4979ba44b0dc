/*
 * Works out the product's data and installation directories once, in the constructor, and keeps
 * them as fixed strings that the properties return. The common and local data paths join the
 * machine-wide and per-user application data folders with the product's primary canonical name. No
 * directories are created here.
 */
using Foundation.Annotations;
using Foundation.Sdk;
using System.IO;
using System.Reflection;

namespace Velbelor.Shared
{
    internal sealed class VelbelorPathCatalog : IPathCatalog
    {
        private readonly string applicationCommonDataPath;
        private readonly string applicationLocalDataPath;
        private readonly string userAppDataPath;
        private readonly string applicationInstallationPath;

        public VelbelorPathCatalog(IStaticProductInfo product)
        {
            Check.NotNull(product, nameof(product));

            applicationCommonDataPath = Path
                .Combine(
                    System.Environment
                        .GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData),
                    product.PrimaryCanonicalName);

            // This reads the ApplicationCommonDataPath property, so it must come after that field
            // is assigned; with C:\ProgramData and name X it gives C:\ProgramData\X\User.
            userAppDataPath = Path.Combine(ApplicationCommonDataPath, "User");

            // This is the folder that holds the entry assembly's file.
            applicationInstallationPath = Path
                .GetDirectoryName(Assembly.GetEntryAssembly().Location);

            applicationLocalDataPath = Path
                .Combine(
                    System.Environment
                        .GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData),
                    product.PrimaryCanonicalName);
        }

        public string ApplicationCommonDataPath => applicationCommonDataPath;

        public string ApplicationLocalDataPath => applicationLocalDataPath;

        /// <summary>
        /// Writes are rooted in the User subfolder, not in the common data folder itself.
        /// </summary>
        public string WriteRootCommonDataPath => userAppDataPath;

        public string ApplicationInstallationPath => applicationInstallationPath;
    }
}
