using System;
using System.IO;
using System.Globalization;
using Foundation.Vpn.Sdk;
using Foundation.Annotations;
using Foundation.FileSystemSecurity;
using NLog;

namespace Foundation.Vpn.Hydra
{
    /// <summary>
    /// Provides the paths used to run Hydra.
    /// </summary>
    internal sealed class HydraExecutablePathProvider
    {
        /// <summary>
        /// The logger for this class.
        /// </summary>
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The configuration for the <see cref="ExtProc"/>.
        /// </summary>
        private readonly IExtProcConfiguration _extProcConfiguration;

        /// <summary>
        /// Initializes a new instance of the <see cref="HydraExecutablePathProvider" /> class.
        /// </summary>
        /// <param name="extProcConfiguration">The configuration for the <see cref="ExtProc"/>.</param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="extProcConfiguration"/> is null.
        /// </exception>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public HydraExecutablePathProvider(
            IExtProcConfiguration extProcConfiguration)
        {
            Check.NotNull(extProcConfiguration, nameof(extProcConfiguration));

            _extProcConfiguration = extProcConfiguration;
        }

        /// <summary>
        /// Provides the full path to the Hydra executable.
        /// </summary>
        /// <returns>The full path to the Hydra executable.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GetExecutablePath()
        {
            // The 64-bit folder is used only on a 64-bit OS with a configured path; any miss falls
            // through to the 32-bit folder rather than failing.
            if (Environment.Is64BitOperatingSystem &&
                _extProcConfiguration.Tools64Directory != null)
            {
                if (Directory.Exists(_extProcConfiguration.Tools64Directory))
                {
                    // Existence of the directory alone is not enough; the executable itself must
                    // be present before this path is returned.
                    var path = Path.Combine(_extProcConfiguration.Tools64Directory, HydraConstants.HydraExecutableFileName);

                    if (File.Exists(path))
                    {
                        return path;
                    }

                    Logger.Warn(
                        CultureInfo.InvariantCulture,
                        "Couldn't find Hydra executable '{1}' in the 64-bit tool directory: '{0}'. Falling back to 32-bit directory.",
                        _extProcConfiguration.Tools64Directory,
                        HydraConstants.HydraExecutableFileName);
                }
                else
                {
                    Logger.Warn(
                        CultureInfo.InvariantCulture,
                        "The Hydra 64-bit directory '{0}' doesn't exist. Falling back to 32-bit directory.",
                        _extProcConfiguration.Tools64Directory);
                }
            }

            // No existence check here: the 32-bit path is returned even if the file is absent, so
            // a missing engine surfaces when it is started.
            return Path.Combine(_extProcConfiguration.Tools32Directory, HydraConstants.HydraExecutableFileName);
        }

        /// <summary>
        /// Builds and ensures the isolated storage path. If not already
        /// existing, it is created.
        /// </summary>
        /// <returns>
        ///     The isolated storage path.
        /// </returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string BuildIsolatedStoragePath()
        {
            Logger.Trace(
                "{0}.{1}: {2}",
                nameof(HydraExecutablePathProvider),
                nameof(BuildIsolatedStoragePath),
                HydraConstants.HydraUniqueIdentifier);

            // The returned path may or may not already exist on disk, so both cases are handled
            // below.
            var directory = _extProcConfiguration.GetOrCreateIsolatedStorageDirectory(HydraConstants.HydraUniqueIdentifier);
            var info = new DirectoryInfo(directory);

            // An existing folder may carry access rights that block the current user, so rights
            // are repaired before reuse; a newly created folder skips this step.
            if (info.Exists)
            {
                info.EnsureCurrentUserFullAccessRights();
                return directory;
            }

            // Creating the folder here covers the case where the configuration only built the
            // path.
            info.Create();

            return directory;
        }
    }
}
