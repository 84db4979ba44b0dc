using System.Threading;
using System.Threading.Tasks;
using Foundation.Vpn.ServiceDiscovery.GoogleAnalytics;

namespace Foundation.Vpn.ServiceDiscovery
{
    /// <summary>Represents an class that discovers settings for Google Analytics tracing events.</summary>
    public interface IGoogleAnalyticsSettingsDiscoverer
    {
        /// <summary>Asynchronously queries Google Analytics settings from server.</summary>
        Task<GoogleAnalyticsSettings> QueryGoogleAnalyticsSettings(CancellationToken cancellationToken = default(CancellationToken));
    }
}
