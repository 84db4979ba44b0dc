using System.CodeDom.Compiler;

namespace Foundation.Vpn.ServiceDiscovery.Internal.Embedded
{
    [GeneratedCode("Microsoft.VisualStudio.TextTemplating.Sdk.Host.15.0", "16.0.0.0")]
    internal static partial class ServiceDiscoveryResource
    {
    }
}
