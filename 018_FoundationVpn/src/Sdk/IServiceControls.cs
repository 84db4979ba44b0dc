namespace Foundation.Vpn.Sdk
{
    /// <summary>
    /// A service of a service module that the registry initializes right after it has been created.
    /// </summary>
    public interface IServiceControls
    {
        void Initialize();
    }
}
