/*
 * Supplies the app's feature toggles as a lazily evaluated sequence of five entries, each built
 * through the fluent FeatureToggle API and gated by ConditionFactory.Always().
 */
using System.Collections.Generic;
using Velbelor.Client.Interface.Services;
using Foundation.Common.Features.Fluent;
using Foundation.Common.Features.Toggling;
using Vpn.Client.Services.Features;

namespace Velbelor.Client.Desktop
{
    internal sealed class FeatureToggleCatalog : IFeatureToggleCatalog
    {
        /// <summary>
        /// Because this is an iterator, its body runs only when the result is enumerated, and each
        /// enumeration builds new toggle objects in the same order.
        /// </summary>
        public IEnumerable<IFeatureToggle> GetFeatureToggles()
        {
            yield return FeatureToggle
                .Enable(VelbelorFeatureKeys.PreventIPLeak)
                .When(ConditionFactory.Always());
            
            yield return FeatureToggle
                .Enable(VelbelorFeatureKeys.KillSwitch)
                .When(ConditionFactory.Always());
            
            yield return FeatureToggle
                .Enable(VelbelorFeatureKeys.SmartVPN)
                .When(ConditionFactory.Always());
            
            yield return FeatureToggle
                .Enable(VelbelorFeatureKeys.VpnProtocolManualSelection)
                .When(ConditionFactory.Always());

            // The four entries above use VelbelorFeatureKeys, but this key comes from the
            // ClientFeatureKeys set.
            yield return FeatureToggle
                .Enable(ClientFeatureKeys.UnifiedAuthenticationInServiceProcess)
                .When(ConditionFactory.Always());
        }
    }
}
