namespace Foundation.Common.Features;

using System;
using Toggling;

/// <summary>
/// Manages the availability of specific features.
/// </summary>
public interface IFeatureManager
{
    /// <summary>
    /// Occurs when feature availability changes.
    /// </summary>
    event EventHandler<FeatureChangedEventArgs> FeatureChanged;

    /// <summary>
    /// Determines whether the feature to execute is enabled.
    /// </summary>
    bool IsFeatureEnabled(FeatureKey featureKey);
}
