/*
 * Hands out RegistryDataContainer objects for subkeys of one parent registry key, creating each on
 * its first request and reusing it afterwards. Writable and read-only containers are cached in
 * separate case-insensitive maps, so one subkey name can have one container of each kind, and all
 * of them share the same watch pool. Dispose disposes every cached container and empties both
 * maps.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Security.AccessControl;
using JetBrains.Annotations;
using Microsoft.Win32;
using Foundation.Annotations;

namespace Foundation.Common.Data.Persistence.Registry
{
    /// <summary>
    /// Provides access to objects derived from <see cref="RegistryDataContainer"/> by simple keys.
    /// The pool manages <see cref="RegistryDataContainer"/> objects that only exist during the lifetime of the pool.
    /// </summary>
    internal sealed class ChildRegistryDataContainerPool : IDisposable
    {
        private readonly RegistryKey                                       ParentRegistryKey;
        private readonly IRegistryWatchPool                                RegistryWatchPool;
        /// <summary>
        /// Keys compare with OrdinalIgnoreCase, in line with registry key names being
        /// case-insensitive, so 'Foo' and 'foo' share one container.
        /// </summary>
        private readonly ConcurrentDictionary<string, RegistryDataContainer> ReadWriteDataContainerChildren;
        private readonly ConcurrentDictionary<string, RegistryDataContainer> ReadOnlyDataContainerChildren;

        public ChildRegistryDataContainerPool([NotNull] RegistryKey parentRegistryKey, [NotNull] IRegistryWatchPool registryWatchPool)
        {
            Check.NotNull(parentRegistryKey, nameof(parentRegistryKey));
            Check.NotNull(registryWatchPool, nameof(registryWatchPool));

            this.ParentRegistryKey              = parentRegistryKey;
            this.RegistryWatchPool              = registryWatchPool;
            this.ReadWriteDataContainerChildren = new ConcurrentDictionary<string, RegistryDataContainer>(StringComparer.OrdinalIgnoreCase);
            this.ReadOnlyDataContainerChildren  = new ConcurrentDictionary<string, RegistryDataContainer>(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Gets the existing or creates a new object that represents the requested child from the pool of <see cref="IDataContainer"/> objects.
        /// </summary>
        /// <returns>
        /// The writable child container named <paramref name="container"/>.
        /// </returns>
        public RegistryDataContainer GetOrCreateChild(string container)
        {
            return this.ReadWriteDataContainerChildren.GetOrAdd(container, c =>
            {
                // CreateSubKey opens the subkey or creates it if it is absent, with read/write
                // access to the subtree, so a request for a writable child can add a key to the
                // registry.
                RegistryKey registryKey = this.ParentRegistryKey.CreateSubKey(c, RegistryKeyPermissionCheck.ReadWriteSubTree);
                return new RegistryDataContainer(this.RegistryWatchPool, registryKey, false);
            });
        }

        public RegistryDataContainer GetOrCreateReadOnlyChild(string container)
        {
            return this.ReadOnlyDataContainerChildren.GetOrAdd(container, c =>
            {
                // Opening with ExecuteKey rights allows reading and never creates the key; a null
                // result means the key is missing or access was refused.
                RegistryKey registryKey = this.ParentRegistryKey.OpenSubKey(c, RegistryKeyPermissionCheck.ReadSubTree,  RegistryRights.ExecuteKey);
                if(registryKey == null)
                {
                    // Because the factory throws, GetOrAdd stores nothing, and a later call tries
                    // to open the key again.
                    throw new InvalidOperationException($@"Read-only access to '{this.ParentRegistryKey.Name}\{c}' denied or not found.");
                }
                return new RegistryDataContainer(this.RegistryWatchPool, registryKey, true);
            });
        }

        public void Dispose()
        {
            // Read-only containers are disposed first and writable ones after them, so each object
            // from both maps is disposed.
            foreach(RegistryDataContainer child in this.ReadOnlyDataContainerChildren.Values.Concat(this.ReadWriteDataContainerChildren.Values))
            {
                child.Dispose();
            }

            // Clearing after disposing makes a later request build a new container instead of
            // returning a disposed one.
            this.ReadOnlyDataContainerChildren.Clear();
            this.ReadWriteDataContainerChildren.Clear();
        }
    }
}
