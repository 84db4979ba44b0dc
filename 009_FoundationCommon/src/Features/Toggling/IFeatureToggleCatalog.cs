namespace Foundation.Common.Features.Toggling;

using System.Collections.Generic;

/// <summary>
/// Defines a catalog of feature toggles.
/// </summary>
public interface IFeatureToggleCatalog
{
    /// <summary>
    /// Returns all feature toggles.
    /// </summary>
    IEnumerable<IFeatureToggle> GetFeatureToggles();
}
