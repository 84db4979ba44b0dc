/*
 * Convenience overloads fill in VpnLocation.Any or CancellationToken.None and forward to the
 * discoverer's two-argument query. GetObservable wraps a discoverer in an observable. Each
 * subscription first hooks ConfigurationChanged, then starts a fresh query through the no-argument
 * overload. It passes both the query result and later changes to the observer, and a
 * per-subscription flag and lock decide whether the query result is still current.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.Common;

namespace Foundation.Vpn.ServiceDiscovery
{
    public static class ServiceConfigurationDiscovererExtensions
    {
        /// <summary>
        /// Because the method is async, any exception from Check.NotNull here surfaces through the
        /// returned task rather than at the call; the same holds for the other overloads.
        /// </summary>
        public static async Task<TEntity> QueryConfigurationAsync<TEntity>(this IServiceConfigurationDiscoverer<TEntity> serviceConfigurationDiscoverer)
        {
            Check.NotNull(serviceConfigurationDiscoverer, nameof(serviceConfigurationDiscoverer));

            return await serviceConfigurationDiscoverer.QueryConfigurationAsync(VpnLocation.Any, CancellationToken.None).ConfigureAwait(false);
        }

        public static async Task<TEntity> QueryConfigurationAsync<TEntity>(this IServiceConfigurationDiscoverer<TEntity> serviceConfigurationDiscoverer, CancellationToken cancellationToken)
        {
            Check.NotNull(serviceConfigurationDiscoverer, nameof(serviceConfigurationDiscoverer));

            return await serviceConfigurationDiscoverer.QueryConfigurationAsync(VpnLocation.Any, cancellationToken).ConfigureAwait(false);
        }

        public static async Task<TEntity> QueryConfigurationAsync<TEntity>(this IServiceConfigurationDiscoverer<TEntity> serviceConfigurationDiscoverer, VpnLocation location)
        {
            Check.NotNull(serviceConfigurationDiscoverer, nameof(serviceConfigurationDiscoverer));

            return await serviceConfigurationDiscoverer.QueryConfigurationAsync(location, CancellationToken.None).ConfigureAwait(false);
        }

        /// <summary>
        /// The configuration as it is discovered: an observer gets the queried configuration, then
        /// every change the discoverer tells of, until it unsubscribes.
        /// </summary>
        public static IObservable<TEntity> GetObservable<TEntity>(this IServiceConfigurationDiscoverer<TEntity> serviceConfigurationDiscoverer)
        {
            Check.NotNull(serviceConfigurationDiscoverer, nameof(serviceConfigurationDiscoverer));

            return new ConfigurationObservable<TEntity>(serviceConfigurationDiscoverer);
        }

        private sealed class ConfigurationObservable<TEntity> : IObservable<TEntity>
        {
            private readonly IServiceConfigurationDiscoverer<TEntity> discoverer;

            public ConfigurationObservable(IServiceConfigurationDiscoverer<TEntity> discoverer)
            {
                this.discoverer = discoverer;
            }

            public IDisposable Subscribe(IObserver<TEntity> observer)
            {
                // A queried configuration that arrives after a change is older and is not handed on;
                // the lock keeps the two from reaching the observer at once.
                var gate = new object();
                // Set once a change reaches the observer and never reset, so a query result
                // completing afterwards is dropped; for example, the query starts, change C
                // arrives and is delivered, then query result Q finishes and is skipped.
                var changeHandedOn = false;
                EventHandler<ValueEventArgs<TEntity>> changed = (sender, e) =>
                {
                    lock (gate)
                    {
                        changeHandedOn = true;
                        observer.OnNext(e.Value);
                    }
                };
                // Hooking the event before starting the query means a change raised while the
                // query runs is not missed.
                discoverer.ConfigurationChanged += changed;
                discoverer.QueryConfigurationAsync().ContinueWith(query =>
                {
                    lock (gate)
                    {
                        // A faulted query goes to OnError unwrapped from its AggregateException,
                        // while a cancelled query delivers nothing.
                        if (query.IsFaulted)
                            observer.OnError(query.Exception.GetBaseException());
                        else if (!query.IsCanceled && !changeHandedOn)
                            observer.OnNext(query.Result);
                    }
                }, TaskScheduler.Default);
                // Disposing removes only this subscription's change handler and does not cancel
                // the running query.
                return Disposable.Create(() => discoverer.ConfigurationChanged -= changed);
            }
        }
    }
}
