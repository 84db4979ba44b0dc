/*
 * Holds the current server load URL, starting from the default settings. Once Initialize
 * subscribes to discovered settings, each update is compared with the current URL. Only a real
 * change replaces the property and raises ServerLoadUriChanged, which ServerLoadChecker uses to
 * rebase its channel. The subscription lives in a bag that Dispose releases.
 */
using System;
using System.Globalization;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Reactive;
using Foundation.Composition;
using Foundation.Vpn.ServiceDiscovery;
using Foundation.Vpn.ServiceDiscovery.ServerLoad;
using NLog;

namespace Foundation.Vpn.ServerLoad
{
    [PublicAPI]
    public sealed class ServerLoadParameters : IServerLoadParameters, IInitializable, IDisposable
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        private readonly IServiceConfigurationDiscoverer<ServerLoadSettings> _serverLoadSettingsDiscoverer;

        private readonly DisposableBag _disposable;

        public event ValueEventHandler<Uri> ServerLoadUriChanged;

        public ServerLoadParameters([NotNull] IServiceConfigurationDiscoverer<ServerLoadSettings> serverLoadSettingsDiscoverer)
        {
            Check.NotNull(serverLoadSettingsDiscoverer, nameof(serverLoadSettingsDiscoverer));

            _serverLoadSettingsDiscoverer = serverLoadSettingsDiscoverer;

            _disposable = new DisposableBag(1);

            ServerLoadUrl = ServerLoadSettings.Default.Url;
        }

        public Uri ServerLoadUrl { get; private set; }

        public void Initialize()
        {
            // Until this runs, ServerLoadUrl stays the default and the event never fires.
            _disposable.Add(_serverLoadSettingsDiscoverer.GetObservable().Subscribe(_ => OnServerLoadCheckSettingsChanged(_)));
        }

        public void Dispose()
        {
            _disposable.Dispose();
        }

        private void UpdateServerLoadCheckUrl(ServerLoadSettings c)
        {
            Logger.Trace(CultureInfo.InvariantCulture, "{0} {1}: {2}", "ServerLoadParameters", "Updating server url", c.Url);

            // The property is set before emitting, so handlers that read ServerLoadUrl see the new
            // value.
            ServerLoadUrl = c.Url;

            ServerLoadUriChanged.SafeEmit(this, ServerLoadUrl);
        }

        private void OnServerLoadCheckSettingsChanged(ServerLoadSettings c)
        {
            if (IsServerLoadUrlChanged(c))
            {
                UpdateServerLoadCheckUrl(c);
            }
        }

        private bool IsServerLoadUrlChanged(ServerLoadSettings c)
        {
            var changed = Uri.Compare(ServerLoadUrl, c.Url, UriComponents.AbsoluteUri, UriFormat.SafeUnescaped, StringComparison.OrdinalIgnoreCase) != 0;

            if (changed)
            {
                Logger.Trace(CultureInfo.InvariantCulture, "Server load url changed from {0} to {1}", ServerLoadUrl.OriginalString, c.Url.OriginalString);
            }

            return changed;
        }
    }
}
