using Foundation.Composition;

namespace Foundation.Vpn.Sdk
{
    /// <summary>
    /// The registrar that service modules add their services to.
    /// </summary>
    public interface IServiceRegistrar : ICompositionRegistrar
    {
    }
}
