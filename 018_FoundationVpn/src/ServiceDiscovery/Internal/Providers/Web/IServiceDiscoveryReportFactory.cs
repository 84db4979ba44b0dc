namespace Foundation.Vpn.ServiceDiscovery.Internal.Providers.Web
{
    /// <summary>
    /// Service Discovery report builder.
    /// </summary>
    public interface IServiceDiscoveryReportFactory
    {
        /// <summary>
        /// Creates report instance.
        /// </summary>
        /// <returns>Service discovery result report instance.</returns>
        IServiceDiscoveryReport Create();
    }
}
