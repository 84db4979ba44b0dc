namespace Foundation.Common.Features.Fluent;

using Toggling;

/// <summary>
/// Defines a builder for feature toggles.
/// </summary>
public interface IFeatureToggleBuilder
{
    /// <summary>
    /// Configure the condition to enable the feature toggle.
    /// </summary>
    IFeatureToggle When(FeatureAvailability availability);
}
