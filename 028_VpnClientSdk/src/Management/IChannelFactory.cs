/*
 * Declares a factory whose Create call returns a management channel.
 */
using System.Diagnostics.CodeAnalysis;
using Foundation.Common.Rpc;
using Velbelor.Windows.Rpc;

namespace Velbelor.Windows.Sdk.Management
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    internal interface IChannelFactory
    {
        IManagementChannel Create();
    }
}
