namespace Foundation.Common.Data.Assets
{
    /// <summary>
    /// Keeps items by key in a data container, for reuse on later runs.
    /// </summary>
    public interface IAssetCache
    {
        void Put<T>(string key, T item);

        bool TryGetItem<T>(string key, out T item);
    }
}
