/*
 * Lists the VPN feature toggles through an iterator, so every enumeration re-runs the toggle
 * builders below.
 */
using System.Collections.Generic;
using Foundation.Common.Features;
using Foundation.Common.Features.Fluent;
using Foundation.Common.Features.Toggling;

namespace Foundation.Vpn.Internal;

internal sealed class VpnFeatureToggleCatalog : IFeatureToggleCatalog
{
    /// <inheritdoc />
    public IEnumerable<IFeatureToggle> GetFeatureToggles()
    {
        // The extension toggle is gated on the IsElevated condition, unlike the two tunnel toggles
        // that follow.
        yield return FeatureToggle
            .Enable(FeatureCatalog.VpnExtensionEnabled)
            .When(ConditionFactory.IsElevated());

        // Tunnel start and stop both use Always, so their enabling has no runtime condition.
        yield return FeatureToggle
            .Enable(FeatureCatalog.VpnTunnelStartEnabled)
            .When(ConditionFactory.Always());

        yield return FeatureToggle
            .Enable(FeatureCatalog.VpnTunnelStopEnabled)
            .When(ConditionFactory.Always());
    }
}
