namespace Foundation.Common.Features.Toggling;

using System.Collections.Generic;

/// <summary>
/// Provides the definition for an object that can validate
/// a feature toggle.
/// </summary>
public interface IFeatureToggleValidator
{
    /// <summary>
    /// Validates the specified feature toggles.
    /// </summary>
    /// <param name="toggles">The feature toggles to validate.</param>
    /// <param name="details">The error details if the feature toggle is not valid.</param>
    /// <returns>True, if the feature toggle is valid; otherwise, false.</returns>
    bool Validate(IEnumerable<IFeatureToggle> toggles, out string details);
}
