/*
 * Launches an external updater through the service-management channel and passes it certificate
 * thumbprints from a configuration query that falls back to defaults. StartUpdater first gets the
 * thumbprints from GetThumbprints, then calls LaunchUpdater and inspects the exit code. When that
 * code is 1 and traffic is not diverted, it launches again without waiting and then terminates the
 * current process. Fault and service-management exceptions are reported and logged rather than
 * rethrown, and any other exception type reaches the caller.
 */
namespace Velbelor.Windows.Services.Updater
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.ServiceModel;
    using System.Threading;
    using System.Threading.Tasks;
    using Foundation.Annotations;
    using Foundation.Common.Diagnostics;
    using Foundation.Vpn.Common;
    using Foundation.Vpn.Networking;
    using Foundation.Vpn.ServiceDiscovery;
    using Foundation.Vpn.ServiceDiscovery.Update;
    using Sdk.Management;
    using Velbelor.Windows.Rpc;

    using NLog;

    internal sealed class UpdaterService : IUpdaterService
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Deadline for the configuration query; once it passes, the token cancels and
        /// GetThumbprints keeps the default configuration.
        /// </summary>
        private static readonly TimeSpan CdmsTimeout = TimeSpan.FromSeconds(2);

        /// <summary>
        /// The only exit code that can lead to the second launch and process exit.
        /// </summary>
        private const int VpnUpdateRequiredExitCode = 1;

        public UpdaterService(
            INetworkStateAwareness networkStateAwareness,
            IServiceConfigurationDiscoverer<UpdateAppConfiguration> updateAppConfigDiscoverer,
            IServiceManagement serviceManagement)
        {
            NetworkStateAwareness = Check.NotNull(networkStateAwareness, nameof(networkStateAwareness));
            UpdateAppConfigDiscoverer = Check.NotNull(updateAppConfigDiscoverer, nameof(updateAppConfigDiscoverer));
            ServiceManagement = Check.NotNull(serviceManagement, nameof(serviceManagement));
        }

        private INetworkStateAwareness NetworkStateAwareness { get; }

        private IServiceConfigurationDiscoverer<UpdateAppConfiguration> UpdateAppConfigDiscoverer { get; }

        private IServiceManagement ServiceManagement { get; }

        public async Task StartUpdater(bool waitForExit)
        {
            Logger.Info("Start updater");
            try
            {
                var thumbprints = await GetThumbprints();
                var exitCode = await ServiceManagement.LaunchUpdater(waitForExit, thumbprints.ToArray());

                // A launch that was not awaited and returned 0 ends here.
                if (!waitForExit && exitCode == 0)
                {
                    return;
                }

                // Any code other than 1, including failures from a waited launch, ends the call
                // without relaunching.
                if (exitCode != VpnUpdateRequiredExitCode)
                {
                    return;
                }

                // While traffic is diverted, the relaunch and exit are skipped.
                if (NetworkStateAwareness.IsTrafficDiverted)
                {
                    return;
                }

                // The nested call uses waitForExit false and goes through the same checks; after
                // it returns, Environment.Exit(0) ends this process.
                await StartUpdater(false).ConfigureAwait(false);
                Environment.Exit(0);
            }
            catch (FaultException<GenericFault> e)
            {
                // This clause comes before the plain FaultException clause because the generic
                // fault derives from it and would otherwise never reach here.
                ExceptionPolicy.ReportException(e);
                Logger.Error(e, "Failed to start updater due to unexpected generic fault.");
            }
            catch (FaultException e)
            {
                ExceptionPolicy.ReportException(e);
                Logger.Error(e, "Failed to start updater due to unexpected fault.");
            }
            catch (ServiceManagementException e)
            {
                ExceptionPolicy.ReportException(e);
                Logger.Error(e, "Failed to start updater due to service communication error.");
            }
        }

        private async Task<IReadOnlyCollection<string>> GetThumbprints()
        {
            // Kept whenever the query times out or throws, so the method always returns the
            // thumbprints of some configuration.
            var config = UpdateAppConfiguration.Default;

            using (var cts = new CancellationTokenSource(CdmsTimeout))
            {
                try
                {
                    // ConfigureAwait(false) lets the continuation run without the caller's
                    // synchronization context.
                    config = await UpdateAppConfigDiscoverer.QueryConfigurationAsync(cts.Token).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    Logger.Error(
                        CultureInfo.InvariantCulture,
                        "Timeout requesting {0}",
                        nameof(UpdateAppConfiguration));
                }
                catch (Exception e)
                {
                    Logger.Error(e, "Failed to query {0}", nameof(UpdateAppConfiguration));
                }
            }

            return config.CertificateThumbprints;
        }
    }
}
