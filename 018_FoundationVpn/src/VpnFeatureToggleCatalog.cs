/*
 * Yields one toggle: FixOnConnectionInterruption is enabled when ConditionFactory.IsElevated()
 * holds.
 */
using System.Collections.Generic;
using Foundation.Common.Features.Fluent;
using Foundation.Common.Features.Toggling;

namespace Foundation.Vpn;

internal sealed class VpnFeatureToggleCatalog : IFeatureToggleCatalog
{
	public IEnumerable<IFeatureToggle> GetFeatureToggles()
	{
		yield return FeatureToggle
			.Enable(Features.FixOnConnectionInterruption)
			.When(ConditionFactory.IsElevated());
	}
}
