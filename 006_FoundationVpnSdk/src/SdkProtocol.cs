/*
 * Implements a VPN protocol that starts a connection through an SDK instance and wraps the result
 * in a connection object built by an injected factory. A caller first gets attempt info from
 * CreateConnectionAttemptAsync, then passes it to ConnectAsync together with a log consumer and a
 * duration tracker. ConnectAsync reads a configuration, awaits the SDK start, adds a log entry for
 * success or failure, and completes the log consumer however the attempt ends. Availability comes
 * straight from an injected provider.
 */
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.Vpn.Reporting;
using Microsoft.Extensions.Logging;
using Foundation.Composition;
using Foundation.Composition.Lifetimes;

namespace Foundation.Vpn.Sdk
{
    # region Classes

    // Represents a VPN protocol that uses the Sdk framework for implementing VPN connections.
    internal sealed class SdkProtocol : IVpnProtocol
    {
        # region Fields

        private readonly ILogger<SdkProtocol> _logger;
        private readonly ISdkInstance _sdkInstance;
        private readonly IFactory<ISdkConnection> _connectionFactory;
        private readonly ISdkConnectionConfigurationProvider _connectionConfigurationProvider;
        private readonly ISdkAvailabilityProvider _availabilityProvider;

        # endregion

        # region Constructors

        public SdkProtocol(
            ILogger<SdkProtocol> logger,
            ISdkInstance sdkInstance,
            IFactory<ISdkConnection> connectionFactory,
            ISdkConnectionConfigurationProvider connectionConfigurationProvider,
            ISdkAvailabilityProvider availabilityProvider)
        {
            Check.NotNull(logger, nameof(logger));
            Check.NotNull(sdkInstance, nameof(sdkInstance));
            Check.NotNull(connectionFactory, nameof(connectionFactory));
            Check.NotNull(connectionConfigurationProvider, nameof(connectionConfigurationProvider));
            Check.NotNull(availabilityProvider, nameof(availabilityProvider));

            _logger = logger;
            _sdkInstance = sdkInstance;
            _connectionFactory = connectionFactory;
            _connectionConfigurationProvider = connectionConfigurationProvider;
            _availabilityProvider = availabilityProvider;
        }

        # endregion

        # region Properties

        public string Name => "Sdk";

        # endregion

        /// <summary>
        /// Turns one connect outcome into a log entry and hands it to the consumer. Success is
        /// stored as 1 or 0 and the error code as its integer value. logDomain is dereferenced, so
        /// it must not be null.
        /// </summary>
        private static void AddLog(
            IVpnConnectionLogConsumer logConsumer, 
            Uri logDomain, 
            IPEndPoint endpoint, 
            bool success, 
            SdkConnectError errorCode)
        {
            var ip = endpoint?.Address ?? IPAddress.Any; // Use "0.0.0.0" for a blank address
            // Every failure path below passes a null endpoint, so those entries record port 0.
            var port = endpoint?.Port ?? 0;
            var successValue = success ? 1 : 0;
            var entry = new VpnConnectionLogEntry(
                logDomain.OriginalString,
                ip,
                port,
                (int) errorCode,
                successValue);
            logConsumer.AddEntry(entry);
        }

        # region Methods

        /// <summary>
        /// No work runs here; the options are paired with properties carrying the reason, and the
        /// result is returned as an already completed task.
        /// </summary>
        public Task<IVpnConnectionAttemptInfo> CreateConnectionAttemptAsync(
            VpnOptions options, 
            Common.Reason reason)
        {
            var connectionProperties = new VpnConnectionProperties
            {
                Reason = reason
            };

            IVpnConnectionAttemptInfo info = new SdkConnectionAttemptInfo(options, connectionProperties);
            return Task.FromResult(info);
        }

        /// <summary>
        /// The provider answers synchronously, so its value is wrapped in a completed task.
        /// </summary>
        public Task<bool> IsAvailable()
        {
            return Task.FromResult(_availabilityProvider.GetIsAvailable());
        }

        # region ➤ ConnectAsync

        public async Task<IVpnConnection> ConnectAsync(
            IVpnConnectionAttemptInfo connectionAttemptInfo,
            IVpnConnectionLogConsumer connectionLogConsumer,
            IVpnOperationDurationTracker durationMeter,
            CancellationToken cancellationToken)
        {
            Check.NotNull(connectionAttemptInfo, nameof(connectionAttemptInfo));
            Check.NotNull(connectionLogConsumer, nameof(connectionLogConsumer));
            _logger.LogTrace($"{nameof(VpnProtocol)}: Entering {nameof(ConnectAsync)}");

            // Read before the try block so that its Domain is available to the logging in every
            // catch block.
            var configuration = _connectionConfigurationProvider.GetConfiguration();

            _logger.LogTrace($"{nameof(VpnProtocol)}: {{Method}} got configuration object: {{ConfigurationObject}}", nameof(ConnectAsync), configuration);

            try
            {
                // The endpoint returned for the requested virtual location is written to the
                // success log entry.
                var endpoint = await _sdkInstance
                    .StartVpnAsync(
                        configuration,
                        connectionAttemptInfo.Options.VirtualLocation,
                        durationMeter)
                    .ConfigureAwait(false);

                AddLog(connectionLogConsumer, configuration.Domain, endpoint, true, SdkConnectError.None);
                // The callback passed to the factory captures this same strategy instance, so
                // invoking it unloads the strategy the new connection was created with.
                var connectionLifetimeStrategy = new ExplicitLifetimeStrategy<ISdkConnection>();
                var connection = _connectionFactory.Create(
                    connectionLifetimeStrategy,
                    ExplicitDependency.From(connectionAttemptInfo, strategyLifetime: false),
                    ExplicitDependency.From<Func<Task>>(() => connectionLifetimeStrategy.UnloadAsync(), strategyLifetime: false));

                return connection;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (SdkException sdkEx)
            {
                // The SDK's numeric error code is cast to SdkConnectError for the entry.
                AddLog(connectionLogConsumer, configuration.Domain, null, false, (SdkConnectError) sdkEx.ErrorCode);
                throw;
            }
            catch
            {
                // Any other exception is logged with the Unhandled code and then rethrown.
                AddLog(connectionLogConsumer, configuration.Domain, null, false, SdkConnectError.Unhandled);
                throw;
            }
            finally
            {
                // Runs on success, failure and cancellation alike. On success the consumer is
                // completed after its entry has been added, because AddLog runs inside the try
                // block.
                connectionLogConsumer.Complete();
            }
        }
        # endregion
        # endregion
    }
    # endregion
}
