/*
 * Wraps another location provider and keeps its last non-empty result, so repeated requests are
 * served without calling it again. Every cache read or refresh runs under one async lock: an
 * invalid auth token clears the cache, an empty cache triggers a fetch from the wrapped provider,
 * and an SDK failure is logged and leaves the cache empty. The cache is not filled at construction
 * but on the first request. Disposal marks the instance disposed, drops the token-change
 * registration and disposes the background task pool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.Auth;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Common.Threading;
using Foundation.Composition;
using Microsoft.Extensions.Logging;
using Nito.AsyncEx;

namespace Foundation.Vpn.Sdk
{
    internal class SdkLocationProviderCacheDecorator : IVpnLocationProvider, IInitializable, IDisposable
    {
        private readonly ILogger _logger;
        private readonly IVpnLocationProvider _decoratee;
        private readonly IValueProvider<IAuthToken> _authTokenValueProvider;
        private readonly IDisposable? _authTokenChangedRegistration;
        /// <summary>
        /// Guards the cache and the disposed flag; both the async request path and the synchronous
        /// Dispose take it.
        /// </summary>
        private readonly AsyncLock _lock = new AsyncLock();
        private readonly TaskPool _backgroundTaskPool = new TaskPool();
        private readonly object _disposeLock = new object();
        /// <summary>
        /// An empty sequence means "not loaded", so an empty result from the wrapped provider is
        /// fetched again on the next request.
        /// </summary>
        private IEnumerable<VpnLocation> _cacheItem = Array.Empty<VpnLocation>();
        private bool _disposed;

        public SdkLocationProviderCacheDecorator(
            ILogger<SdkLocationProviderCacheDecorator> logger,
            IVpnLocationProvider decoratee,
            IValueProviderCatalog valueProviderCatalog)
        {
            Check.NotNull(logger, nameof(logger));
            Check.NotNull(decoratee, nameof(decoratee));
            Check.NotNull(valueProviderCatalog, nameof(valueProviderCatalog));

            _logger = logger;
            _decoratee = decoratee;

            _authTokenValueProvider = valueProviderCatalog.Get<IAuthToken>(WellKnownValues.AuthToken);

            // The registration may come back null, which Dispose allows for.
            _authTokenValueProvider.TryObserveValueChanged(AuthTokenValueProviderOnValueChanged,
                out _authTokenChangedRegistration);
        }

        public void Initialize()
        {
        }

        public void Dispose()
        {
            // The outer lock makes concurrent Dispose calls run one after another; the second
            // finds _disposed set and returns.
            lock (_disposeLock)
            {
                using (_lock.Lock())
                {
                    if (_disposed)
                    {
                        return;
                    }

                    _disposed = true;
                    _authTokenChangedRegistration?.Dispose();
                }

                // The pool is disposed after the async lock is released, so a queued update that
                // then gets the lock sees _disposed and returns.
                _backgroundTaskPool.Dispose();
            }
        }

        public async Task<IEnumerable<VpnLocation>> GetLocationsAsync()
        {
            // Holding the lock across the fetch makes concurrent callers wait; the second then
            // finds the cache filled and does not fetch again.
            using (await _lock.LockAsync().ConfigureAwait(false))
            {
                CheckDisposed();

                await CheckCacheContentIsValidAsync().ConfigureAwait(false);
                return _cacheItem;
            }
        }

        /// <summary>
        /// Unlike GetLocationsAsync, returns silently after disposal instead of throwing.
        /// </summary>
        private async ValueTask UpdateCacheContentAsync()
        {
            using (await _lock.LockAsync().ConfigureAwait(false))
            {
                if (_disposed)
                {
                    return;
                }

                await CheckCacheContentIsValidAsync().ConfigureAwait(false);
            }
        }

        private async ValueTask CheckCacheContentIsValidAsync()
        {
            // For example, a cache filled under one token is emptied as soon as the token reads as
            // invalid, and refilled by the first request after a valid token appears.
            if (AuthToken.Invalid.Equals(_authTokenValueProvider.Value))
            {
                _cacheItem = Array.Empty<VpnLocation>();
                return;
            }

            if (_cacheItem.Any()) return;

            try
            {
                _cacheItem = await _decoratee.GetLocationsAsync().ConfigureAwait(false);
            }
            catch (SdkException e)
            {
                _logger.LogError(e, $"{nameof(GetLocationsAsync)} failed for decorated location provider");
                _cacheItem = Array.Empty<VpnLocation>();
            }
        }

        /// <summary>
        /// Queues a cache update on the pool; if the pool has already been disposed, the
        /// ObjectDisposedException is swallowed and nothing is queued.
        /// </summary>
        private void SpawnBackgroundTask()
        {
            try
            {
                // spawn a task that updates the cache content if necessary
                _backgroundTaskPool.AddTask(Task.Run<ValueTask>(UpdateCacheContentAsync));
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private void AuthTokenValueProviderOnValueChanged(object sender, ValueEventArgs<IAuthToken> e)
        {
        }

        private void CheckDisposed()
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }
        }
    }
}
