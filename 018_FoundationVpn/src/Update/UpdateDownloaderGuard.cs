/*
 * Allows an update download only while the network connectivity provider reports an internet
 * connection.
 */
using Foundation.Annotations;
using Foundation.Networking;
using Foundation.Update.Download;

namespace Foundation.Vpn.Update
{
    internal class UpdateDownloaderGuard : IUpdateDownloaderGuard
    {
        private readonly INetworkConnectivityProvider _networkConnectivityProvider;

        public UpdateDownloaderGuard(INetworkConnectivityProvider networkConnectivityProvider)
        {
            _networkConnectivityProvider = Check.NotNull(networkConnectivityProvider, nameof(networkConnectivityProvider));
        }

        /// <summary>
        /// Reads the provider's current state on each call, so the answer follows connectivity
        /// changes.
        /// </summary>
        public bool CanDownload()
        {
            return _networkConnectivityProvider.IsConnectedToInternet;
        }
    }
}
