namespace Foundation.Common.Data.Persistence.Registry
{
    public interface IRegistryDataContainer : IDataContainer, IDisposable
    {
        void Delete(string container);

        IEnumerable<string> EnumerateContainers();

        IEnumerable<string> EnumerateValues();
    }

    public interface IRegistryDataContainerFactory : IDisposable
    {
        bool TryOpen(string key, bool readOnly, out IRegistryDataContainer dataContainer);
    }

    internal interface IRegistryWatchPool
    {
        IDisposable SubscribeToChanges(Microsoft.Win32.RegistryKey registryKey, Action onValueChanged);
    }
}
