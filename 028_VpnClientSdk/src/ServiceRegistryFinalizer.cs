/*
 * Disposes the service registry it is given, which SdkBootstrapper registers as the registry that
 * built it, and logs the outcome without letting any disposal error escape Execute.
 */
namespace Velbelor.Windows.Sdk
{
    using System;
    using System.Globalization;
    using System.Threading.Tasks;

    using Foundation.Annotations;
    using Foundation.Common;
    using Foundation.Vpn.Sdk;

    using NLog;

    /// <summary>
    /// Finalizer of the <see cref="IServiceRegistry"/>.
    /// </summary>
    internal sealed class ServiceRegistryFinalizer : IServiceRegistryFinalizer
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        public ServiceRegistryFinalizer(IServiceRegistry registry)
        {
            Registry = Check.NotNull(registry, nameof(registry));
        }

        private IServiceRegistry Registry { get; }

        /// <summary>
        /// Executes finalization.
        /// </summary>
        /// <returns>An awaitable task.</returns>
        public async Task Execute()
        {
            Logger.Trace(
                CultureInfo.InvariantCulture,
                "{0}: Going to dispose service registry...",
                nameof(Execute));
            try
            {
                // Asynchronous disposal is tried first, and the synchronous attempt runs only when
                // that returns false, so the registry is not disposed twice. If neither succeeds,
                // a warning is logged; exceptions go to the catch below and are logged, not
                // rethrown.
                if (await Disposable.TryAsyncDispose(Registry).ConfigureAwait(false) || Disposable.TryDispose(Registry))
                {
                    Logger.Info(
                        CultureInfo.InvariantCulture,
                        "{0}: Service registry has been disposed successfully.",
                        nameof(Execute));
                    return;
                }

                Logger.Warn(
                    CultureInfo.InvariantCulture,
                    "{0}: Failed to dispose service registry.",
                    nameof(Execute));
            }
            catch (Exception ex)
            {
                Logger.Error(
                    ex,
                    CultureInfo.InvariantCulture,
                    "{0}: Failed to dispose service registry.",
                    nameof(Execute));
            }
        }
    }
}
