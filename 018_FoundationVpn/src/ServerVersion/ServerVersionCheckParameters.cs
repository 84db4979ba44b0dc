/*
 * Tracks the server version check URL, starting from the default settings and replaced only when
 * newly discovered settings carry a different URL. Initialize subscribes to the settings
 * discoverer, and Dispose releases that subscription. On a change, the new URL is stored and then
 * ServerUrlChanged is raised, so subscribers read the updated value. The record at the end pairs a
 * version string with a server type.
 */
using System;
using System.Globalization;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Reactive;
using Foundation.Composition;
using Foundation.Vpn.ServiceDiscovery;
using Foundation.Vpn.ServiceDiscovery.ServerVersion;
using NLog;

namespace Foundation.Vpn.ServerVersion
{
    [PublicAPI]
    public sealed class ServerVersionCheckParameters : IServerVersionCheckParameters, IInitializable, IDisposable
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        private readonly IServiceConfigurationDiscoverer<ServerVersionCheckSettings> _settingsDiscoverer;

        private readonly DisposableBag _disposable;

        public event ValueEventHandler<Uri> ServerUrlChanged;

        public ServerVersionCheckParameters([NotNull] IServiceConfigurationDiscoverer<ServerVersionCheckSettings> settingsDiscoverer)
        {
            Check.NotNull(settingsDiscoverer, nameof(settingsDiscoverer));

            _settingsDiscoverer = settingsDiscoverer;

            _disposable = new DisposableBag(1);

            ServerUrl = ServerVersionCheckSettings.Default.Url;
        }

        public Uri ServerUrl { get; private set; }

        public void Initialize()
        {
            // Settings pushed by the observable flow through OnChecksSettingsChanged; before this
            // call ServerUrl remains the default.
            _disposable.Add(_settingsDiscoverer.GetObservable().Subscribe(_ => OnChecksSettingsChanged(_)));
        }

        public void Dispose()
        {
            _disposable.Dispose();
        }

        private void UpdateChecksServerUrl(ServerVersionCheckSettings c)
        {
            Logger.Trace(CultureInfo.InvariantCulture, "{0} {1}: {2}", "ServerVersionCheckParameters", "Updating server url", c.Url);

            // The property is assigned ahead of the emit so handlers querying ServerUrl get the
            // new address.
            ServerUrl = c.Url;

            ServerUrlChanged.SafeEmit(this, ServerUrl);
        }

        private void OnChecksSettingsChanged(ServerVersionCheckSettings c)
        {
            if (IsServerUrlChanged(c))
            {
                UpdateChecksServerUrl(c);
            }
        }

        private bool IsServerUrlChanged(ServerVersionCheckSettings c)
        {
            var changed = Uri.Compare(ServerUrl, c.Url, UriComponents.AbsoluteUri, UriFormat.SafeUnescaped, StringComparison.OrdinalIgnoreCase) != 0;

            if (changed)
            {
                Logger.Trace(CultureInfo.InvariantCulture, "Server version check url changed from {0} to {1}", ServerUrl.OriginalString, c.Url.OriginalString);
            }

            return changed;
        }
    }

    /// <summary>
    /// Contains information about the VPN server version.
    /// </summary>
    /// <param name="Version">Server version string.</param>
    /// <param name="Type">Server type.</param>
    public record ServerVersionInfo(string Version, ServerType Type);
}
