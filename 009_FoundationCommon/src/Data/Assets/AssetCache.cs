/*
 * Stores and reads values of any type in an "Assets" sub-container of a given data container. Put
 * and TryGetItem both pass the caller's key through GetContainerKey first, so the container is
 * only ever addressed with the derived string and never with the raw key.
 */
using Foundation.Annotations;
using Foundation.Common.Data.Persistence;
using Foundation.Common.Security;

namespace Foundation.Common.Data.Assets
{
    /// <summary>
    /// Implements an <see cref="IAssetCache"/> using a <see cref="DataContainer"/>
    /// </summary>
    public sealed class AssetCache : IAssetCache
    {
        private readonly IDataContainer m_DataContainer;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dataContainer">The data container</param>
        public AssetCache(IDataContainer dataContainer)
        {
            dataContainer.NotNull(nameof(dataContainer));

            // Only the opened "Assets" sub-container is kept, so every read and write stays inside
            // it.
            m_DataContainer = dataContainer.Open("Assets");
        }

        /// <inheritdoc />
        public void Put<T>(string key, T item)
        {
            key.NotEmpty(nameof(key));

            var container_key = GetContainerKey(key);
            // Put has no return value, so the result of TryWriteAny is not passed on to the
            // caller.
            m_DataContainer.TryWriteAny(container_key, item);
        }

        /// <inheritdoc />
        public bool TryGetItem<T>(string key, out T item)
        {
            key.NotEmpty(nameof(key));

            var container_key = GetContainerKey(key);
            // The success flag and the out value both come straight from TryReadAny.
            return m_DataContainer.TryReadAny(container_key, out item);
        }

        private static string GetContainerKey(string key)
        {
            return ObjectProtector.DeriveSecureString(key, 16);
        }
    }
}
