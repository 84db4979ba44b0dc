namespace Foundation.Common.Features.Toggling;

/// <summary>
/// Represents a switch that when enabled resolves
/// that the marked functionality is available at
/// runtime.
/// </summary>
public interface IFeatureToggle
{
    /// <summary>
    /// Gets the feature key.
    /// </summary>
    FeatureKey FeatureKey { get; }

    /// <summary>
    /// Gets the associated condition.
    /// </summary>
    IFeatureCondition Condition { get; }
}
