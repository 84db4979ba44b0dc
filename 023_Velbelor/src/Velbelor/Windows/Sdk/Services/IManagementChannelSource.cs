/*
 * Exposes the IManagementChannel to internal code through one getter method.
 */
using Velbelor.Windows.Rpc;
using Velbelor.Windows.Sdk.Management;

namespace Velbelor.Windows.Sdk.Services
{
    internal interface IManagementChannelSource
    {
        IManagementChannel GetManagementChannel();
    }
}
