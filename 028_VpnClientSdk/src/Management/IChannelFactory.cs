using System.Diagnostics.CodeAnalysis;
using Foundation.Common.Rpc;
using Foundation.Vpn.Credentials;
using Vpn.Common.Rpc;

namespace Vpn.Client.Sdk.Management
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    internal interface IChannelFactory
    {
        /// <summary>
        /// Returns a management channel to the background service.
        /// </summary>
        IManagementChannel Create();
    }
}
