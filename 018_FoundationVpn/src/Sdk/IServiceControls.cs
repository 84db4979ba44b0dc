namespace Foundation.Vpn.Sdk
{
    /// <summary>
    /// A service that the registry initializes right after it has been created.
    /// </summary>
    public interface IServiceControls
    {
        void Initialize();
    }
}
