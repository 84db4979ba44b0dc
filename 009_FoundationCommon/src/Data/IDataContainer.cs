namespace Foundation.Common.Data
{
    /// <summary>
    /// Reads keyed values of a store and opens its child stores for reading.
    /// </summary>
    public interface IDataContainerReader
    {
        bool TryRead(string key, Type targetType, out object value);

        IDataContainer OpenReadOnly(string container);
    }

    /// <summary>
    /// A keyed store of values (registry key, memory) with child stores; ValueChanged tells that
    /// some value of this store changed.
    /// </summary>
    public interface IDataContainer : IDataContainerReader
    {
        event EventHandler ValueChanged;

        bool IsReadOnly { get; }

        void Write(string key, object value);

        IDataContainer Open(string container);
    }

    public interface IValueProviderCatalog
    {
        IValueProvider<T> Get<T>(string key);

        bool TryGet<T>(string key, out IValueProvider<T> provider);
    }

    public interface IValueProviderRegistrar
    {
        void Register<T>(string key, IValueProvider<T> provider);
    }
}
