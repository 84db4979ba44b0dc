/*
 * Connection extension that builds service-discovery content as a DynamicBag.
 */
using System.ServiceModel;
using Foundation.Common.Data;

namespace Foundation.Vpn.Common;

public interface IConnectionConfiguration : IExtension<IVpnConnection>
{
    DynamicBag CreateServiceDiscoveryContent();
}
