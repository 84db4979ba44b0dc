/*
 * Builds one WCF ChannelFactory for the management channel contract from the RPC configuration's
 * default binding and endpoint address, then hands out channels from it through
 * LDKKONNPECFLFEGOANAKMKALHDMBKAMHMIPO. Each returned channel gets the configured default
 * operation timeout unless a debugger is attached. Dispose hands the factory to
 * Disposable.TryDispose.
 */
namespace Velbelor.Windows.Sdk.Management
{
    internal class ManagementChannelFactory : GENGHBIHOCEGOOBGDFANCIALOEIDPNLDNOPC, System.IDisposable
    {
        /// <summary>
        /// Created once in the constructor and shared by every channel this instance returns.
        /// </summary>
        private readonly System.ServiceModel.ChannelFactory<Velbelor.Windows.Rpc.IManagementChannel>
            _factory;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Velbelor.Windows.Rpc.IManagementChannel LDKKONNPECFLFEGOANAKMKALHDMBKAMHMIPO()
        {
            Velbelor.Windows.Rpc.IManagementChannel channel =
                _factory.CreateChannel();
            // With a debugger attached the channel is returned as created, keeping the binding's
            // own operation timeout.
            if (System.Diagnostics.Debugger.IsAttached) return channel;
            // The as-cast gives null for a channel that is not an IContextChannel, in which case
            // the timeout is left unset.
            System.ServiceModel.IContextChannel contextChannel = channel as System.ServiceModel.IContextChannel;
            if (contextChannel != null)
            {
                contextChannel.OperationTimeout = Velbelor.Windows.Rpc.RpcConfiguration.DefaultOperationTimeout;
            }
            return channel;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            Foundation.Common.Disposable.TryDispose(
                _factory);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ManagementChannelFactory()
        {
            KAMMKGDFPEKDGJOAIPMAODLCCDHFLNIJGEOJ.INCOHFKBFJJCCCJDAHALGLACNPNFBIDJCIDJ.DAPGNLFKEPOAHOCCADGIEGBCMMFLLDMCCEAE();
            _factory =
                new System.ServiceModel.ChannelFactory<Velbelor.Windows.Rpc.IManagementChannel>(
                    Velbelor.Windows.Rpc.RpcConfiguration.DefaultBinding,
                    Velbelor.Windows.Rpc.RpcConfiguration.DefaultEndpointAddress);
        }
    }
}
