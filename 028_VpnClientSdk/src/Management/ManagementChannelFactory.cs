/*
 * Builds management channels from one shared WCF channel factory that uses the default RPC binding
 * and endpoint address. Disposing releases that factory.
 */
using System;
using System.Diagnostics;
using System.ServiceModel;
using Foundation.Common;
using Velbelor.Windows.Rpc;

namespace Velbelor.Windows.Sdk.Management
{
    internal class ManagementChannelFactory : IChannelFactory, IDisposable
    {
        public IManagementChannel Create()
        {
            var result = _channelFactory.CreateChannel();

            // With a debugger attached the operation timeout is left unset, so the channel keeps
            // whatever the binding provides.
            if (!Debugger.IsAttached)
            {
                if (result is IContextChannel channel)
                {
                    channel.OperationTimeout = RpcConfiguration.DefaultOperationTimeout;
                }
            }

            return result;
        }

        public void Dispose()
        {
            Disposable.TryDispose(_channelFactory);
        }

        private readonly ChannelFactory<IManagementChannel> _channelFactory =
            new ChannelFactory<IManagementChannel>(RpcConfiguration.DefaultBinding, RpcConfiguration.DefaultEndpointAddress);
    }
}
