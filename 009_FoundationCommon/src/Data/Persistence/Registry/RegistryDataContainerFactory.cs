/*
 * Creates registry data containers that all share a single RegistryWatchPool owned by this
 * factory, and forwards the pool's Error events to ExceptionPolicy.
 */
using System.Diagnostics.CodeAnalysis;
using Foundation.Common.Diagnostics;

namespace Foundation.Common.Data.Persistence.Registry
{
    public sealed class RegistryDataContainerFactory : IRegistryDataContainerFactory
    {
        private readonly RegistryWatchPool _registryWatchPool;

        public RegistryDataContainerFactory()
        {
            _registryWatchPool = new RegistryWatchPool();
            _registryWatchPool.Error += RegistryPoolOnError;
        }

        public void Dispose()
        {
            // The handler is detached before the pool is disposed, so errors raised during
            // disposal are not reported.
            _registryWatchPool.Error -= RegistryPoolOnError;
            _registryWatchPool.Dispose();
        }

        public bool TryOpen(string key, bool readOnly,
            [NotNullWhen(true)] out IRegistryDataContainer? dataContainer)
        {
            // Null from OpenKey gives false; a malformed key string or an unsupported hive still
            // throws from OpenKey.
            var registryKey = RegistryDataContainer.OpenKey(key, readOnly);
            if (registryKey != null)
            {
                dataContainer = new RegistryDataContainer(_registryWatchPool, registryKey, readOnly);
                return true;
            }

            dataContainer = null;
            return false;
        }

        private void RegistryPoolOnError(object sender, System.IO.ErrorEventArgs e)
        {
            ExceptionPolicy.ReportException(e.GetException());
        }
    }
}
