/*
 * Stores service-discovery results in a persistent data container. Each object is saved under a
 * name derived from the caller's key and a seed kept in that same container. For an undefined
 * location, TryGetForLocation returns the root cache itself. Otherwise it returns a LocationCache
 * over a child container opened by location code, and weak references keep one live instance per
 * location. DataContainer must be set and Initialize called before TryGetObject or UpdateObject,
 * because both use the key deriver that Initialize creates.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.Caching;

using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Common.Reflection;
using Foundation.Common.Security;
using Foundation.Vpn.Common;
using Foundation.Vpn.Sdk;
using Foundation.Vpn.Sdk.IoC;

using NLog;

namespace Foundation.Vpn.ServiceDiscovery.Internal.Providers.Cache
{
    internal sealed class ServiceDiscoveryCache : IServiceDiscoveryCache, IServiceControls, IDisposable
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        private readonly MemoryCache procCache;

        /// <summary>
        /// Set from outside after construction. It supplies reads, writes, the seed and the child
        /// containers for each location, so it must be in place before Initialize or
        /// TryGetForLocation runs.
        /// </summary>
        [Container("Vpn/ServiceDiscovery/Cache")]
        internal IDataContainer DataContainer { get; [Externally] set; }

        /// <summary>
        /// Null until Initialize runs. TryGetObject and UpdateObject dereference it without a
        /// check.
        /// </summary>
        private DeriveSecureString name;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ServiceDiscoveryCache()
        {
            procCache = new MemoryCache("Vpn/ServiceDiscovery/Cache");
            locations = new System.Collections.Concurrent.ConcurrentDictionary<VpnLocation, WeakReference<IServiceDiscoveryCache>>();
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, @"{{ Type=CompositeCache, ChildType=ProcCache, Name=""{0}"", Container=""{1}"" }}", "Vpn/ServiceDiscovery/Cache", DataContainer);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static CacheItemPolicy GetCacheItemPolicy(DateTimeOffset b)
        {
            return new CacheItemPolicy
            {
                AbsoluteExpiration = b,
                RemovedCallback = a =>
                {
                    Logger.Info(CultureInfo.InvariantCulture, "Tracking: '{0}'; reason: '{1}';", a.CacheItem.Key, a.RemovedReason);
                }
            };
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static byte[] GetSeed(IDataContainer dataContainer)
        {
            object seedObject;
            if (!dataContainer.TryRead(string.Empty, TypeCache.ByteArray, out seedObject))
            {
                using (var db = ObjectProtector.CreateDeriveBytes("Vpn/ServiceDiscovery/Cache", BitConverter.GetBytes(Stopwatch.GetTimestamp()), 16))
                {
                    seedObject = db.GetBytes(16);
                    if (!dataContainer.TryWrite(string.Empty, seedObject))
                    {
                        Logger.Warn(@"Failed to persist seed");
                    }
                }
            }
            return (byte[])seedObject;
        }

        public void Dispose()
        {
            if (procCache != null)
            {
                procCache.Dispose();
            }
        }

        public void Initialize()
        {
            // The seed comes from the same container the data is stored in, so derived names
            // depend on whatever seed that container holds.
            name = new DeriveSecureString(GetSeed(DataContainer), 16);
        }

        public bool TryGetObject<T>(string key, out T obj)
        {
            Check.NotEmpty(key, nameof(key));

            if (Logger.IsTraceEnabled)
            {
                Logger.Trace(CultureInfo.InvariantCulture, @"TryGet: ""{0}/{1}""", key, TypeTraits.GetPrettyTypeName<T>());
            }

            // The caller's key is never used as the storage name. Lookups use the string derived
            // from it, which matches what UpdateObject wrote for the same key under the same seed.
            var protectedKey = name.DeriveString(key);

            var result = DataContainer.TryReadAny(protectedKey, out obj);

            if (Logger.IsDebugEnabled)
            {
                Logger.Debug(CultureInfo.InvariantCulture, @"Get ""{0}/{1}"" {2}", key, TypeTraits.GetPrettyTypeName<T>(), result ? @"success" : @"failed");
            }

            return result;
        }

        public void UpdateObject<T>(string key, T obj)
        {
            Check.NotEmpty(key, nameof(key));

            if (Logger.IsTraceEnabled)
            {
                Logger.Trace(CultureInfo.InvariantCulture, @"Update: ""{0}/{1}""", key, TypeTraits.GetPrettyTypeName<T>());
            }

            var protectedKey = name.DeriveString(key);

            // A failed write is logged and swallowed. The caller gets no error, and a later
            // TryGetObject for this key misses.
            if (!DataContainer.TryWriteAny(protectedKey, obj))
            {
                Logger.Warn(CultureInfo.InvariantCulture, "Failed to commit object set; caching may not work as intended", string.Empty);
            }
        }

        /// <summary>
        /// Holds the cache for each location weakly. A LocationCache that no caller still
        /// references can be collected, and it is rebuilt on the next request.
        /// </summary>
        private readonly System.Collections.Concurrent.ConcurrentDictionary<VpnLocation, WeakReference<IServiceDiscoveryCache>> locations;

        public bool TryGetForLocation(VpnLocation location, out IServiceDiscoveryCache result)
        {
            Check.NotNull(location, nameof(location));

            // Location undefined; use per-process cache
            if (!location.IsDefined)
            {
                result = this;
                return true;
            }

            // Is this a known location?
            bool keyExists;

            WeakReference<IServiceDiscoveryCache> weakReference;
            keyExists = locations.TryGetValue(location, out weakReference);

            // Fast path: a live cache is already registered for this location. A registered entry
            // whose target was collected falls through and is rebuilt.
            if (keyExists && weakReference.TryGetTarget(out result))
            {
                return true;
            }

            IDataContainer child;
            // On failure the caller gets false and a null cache, and no entry is recorded.
            if (!DataContainer.TryOpen(location.Code, out child))
            {
                Logger.Error(CultureInfo.InvariantCulture, "Could not open location-specific container; caching may not work as intended", string.Empty);
                result = null;
                return false;
            }

            try
            {
                var created = new LocationCache(location, child);
                // The LocationCache now owns the child container. Clearing the local stops the
                // finally block from disposing a container the new cache holds.
                child = null;

                try
                {
                    // Runs before the cache is published, so no other thread can get one without a
                    // key deriver.
                    created.Initialize();

                    var reference = new WeakReference<IServiceDiscoveryCache>(created);
                    // Publishes by compare-and-swap. TryUpdate is used when a dead entry was seen
                    // and succeeds only if the entry is still that same weak reference; TryAdd is
                    // used when there was no entry. If another thread won, the loop condition
                    // rereads the entry: a live winner ends the loop with result already pointing
                    // at it, and a missing or dead entry retries publication.
                    do
                    {
                        if (keyExists)
                        {
                            if (locations.TryUpdate(location, reference, weakReference))
                            {
                                result = created;
                                return true;
                            }
                        }
                        else
                        {
                            if (locations.TryAdd(location, reference))
                            {
                                result = created;
                                return true;
                            }
                        }
                    }
                    while (!(keyExists = locations.TryGetValue(location, out weakReference)) || !weakReference.TryGetTarget(out result));

                    // Another thread's live cache is already in result, so the cache built here is
                    // discarded along with its child container.
                    created.Dispose();
                    return true;
                }
                catch
                {
                    // If Initialize or publication throws, the cache and, through it, the child
                    // container are released before rethrowing.
                    created.Dispose();
                    throw;
                }
            }
            finally
            {
                // child is still non-null here only if LocationCache construction threw, so the
                // container opened above is released in that case.
                Disposable.TryDispose(child);
            }
        }

        #region LocationCache

        /// <summary>
        /// A cache over one location's child container, keeping its own seed in that child. It owns
        /// and disposes the container and cannot itself give out further location caches.
        /// </summary>
        private sealed class LocationCache : IServiceDiscoveryCache, IServiceControls
        {
            private readonly VpnLocation location;
            private readonly IDataContainer dataContainer;

            private DeriveSecureString name;

            private VpnLocation Location
            {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get
                {
                    return location;
                }
            }

            private IDataContainer DataContainer
            {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get
                {
                    return dataContainer;
                }
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public LocationCache(VpnLocation location, IDataContainer dataContainer)
            {
                this.location = location;
                this.dataContainer = dataContainer;
            }

            public override string ToString()
            {
                return string.Format(CultureInfo.InvariantCulture, @"{{ Type=Cache, Name=""{0}"", Location=""{1}"", Container=""{2}"" }}", "Vpn/ServiceDiscovery/Cache", Location, DataContainer);
            }

            public void Dispose()
            {
                Disposable.TryDispose(DataContainer);
            }

            public void Initialize()
            {
                // Reads or creates the seed inside this location's child container, not the root
                // container.
                name = new DeriveSecureString(GetSeed(DataContainer), 16);
            }

            public bool TryGetObject<T>(string key, out T obj)
            {
                Check.NotEmpty(key, nameof(key));

                if (ServiceDiscoveryCache.Logger.IsTraceEnabled)
                {
                    ServiceDiscoveryCache.Logger.Trace(CultureInfo.InvariantCulture, @"TryGet: ""{0}/{1}/{2}""", Location, key, TypeTraits.GetPrettyTypeName<T>());
                }

                var protectedKey = name.DeriveString(key);

                var result = DataContainer.TryReadAny(protectedKey, out obj);

                if (ServiceDiscoveryCache.Logger.IsDebugEnabled)
                {
                    ServiceDiscoveryCache.Logger.Debug(CultureInfo.InvariantCulture, @"Get ""{0}/{1}/{2}"" {3}", Location, key, TypeTraits.GetPrettyTypeName<T>(), result ? @"success" : @"failed");
                }

                return result;
            }

            public void UpdateObject<T>(string key, T obj)
            {
                // Unlike the root cache, this method does not check the key for emptiness before
                // deriving the name.
                if (ServiceDiscoveryCache.Logger.IsTraceEnabled)
                {
                    ServiceDiscoveryCache.Logger.Trace(CultureInfo.InvariantCulture, @"Update: ""{0}/{1}/{2}""", Location, key, TypeTraits.GetPrettyTypeName<T>());
                }

                var protectedKey = name.DeriveString(key);

                if (!DataContainer.TryWriteAny(protectedKey, obj))
                {
                    ServiceDiscoveryCache.Logger.Warn(CultureInfo.InvariantCulture, "Failed to commit object set; caching may not work as intended", string.Empty);
                }
            }

            public bool TryGetForLocation(VpnLocation location, out IServiceDiscoveryCache cache)
            {
                // Location caches are leaves, so asking one for a nested location always throws.
                throw new NotSupportedException();
            }
        }

        #endregion
    }
}
