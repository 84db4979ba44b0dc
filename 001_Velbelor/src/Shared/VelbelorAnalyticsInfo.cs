/*
 * Supplies a fixed tracking identifier string to analytics consumers.
 */
using Vpn.Common.Sdk.Analytics;

namespace Velbelor.Shared
{
    internal sealed class VelbelorAnalyticsInfo : IAnalyticsInfo
    {
        public string TrackingId => "logs.hola.org";
    }
}
