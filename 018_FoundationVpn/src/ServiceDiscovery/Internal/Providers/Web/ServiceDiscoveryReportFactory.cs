using Foundation.Common.Data;

namespace Foundation.Vpn.ServiceDiscovery.Internal.Providers.Web
{
                /// <summary>
        /// Default implementation of <see cref="IServiceDiscoveryReportFactory"/>.
    /// </summary>
        internal sealed class ServiceDiscoveryReportFactory : IServiceDiscoveryReportFactory
    {
                /// <summary>
        /// Creates a new <see cref="IServiceDiscoveryReport"/> instance.
        /// </summary>
        public IServiceDiscoveryReport Create()
        {
            // Each call returns a new, empty report, so callers never share state between reports.
            return DataContract.Create<IServiceDiscoveryReport>();
        }
    }
}
