namespace Foundation.Vpn.Sdk
{
    /// <summary>
    /// A module that adds its services to a service registry.
    /// </summary>
    public interface IServiceModule
    {
        void Register(IServiceRegistrar registrar);
    }
}
