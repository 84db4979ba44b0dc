namespace Foundation.Common.Features.Fluent;

using Annotations;
using Toggling;

/// <summary>
/// Represents a feature toggle.
/// </summary>
public sealed class FeatureToggle : IFeatureToggle
{
    private readonly FeatureKey _featureKey;
    private readonly IFeatureCondition _condition;

    /// <summary>
    /// Private so toggles are only created through Enable and the builder; the condition must not
    /// be null, while the key is not checked.
    /// </summary>
    private FeatureToggle(FeatureKey featureKey, IFeatureCondition condition)
    {
        // Validate arguments.
        Check.NotNull(condition, nameof(condition));

        // Wire internals.
        _featureKey = featureKey;
        _condition = condition;
    }

    /// <summary>
    /// Gets the feature key.
    /// </summary>
    public FeatureKey FeatureKey => _featureKey;

    /// <summary>
    /// Gets the associated condition.
    /// </summary>
    public IFeatureCondition Condition => _condition;

    /// <summary>
    /// Starts the fluent configuration of a feature toggle.
    /// </summary>
    public static IFeatureToggleBuilder Enable(FeatureKey featureKey)
    {
        return new FeatureToggleBuilder(featureKey);
    }

    /// <summary>
    /// Nested so it can reach the private constructor.
    /// </summary>
    private sealed class FeatureToggleBuilder : IFeatureToggleBuilder
    {
        private readonly FeatureKey _featureKey;

        public FeatureToggleBuilder(FeatureKey featureKey)
        {
            _featureKey = featureKey;
        }

        public IFeatureToggle When(FeatureAvailability availability)
        {
            Check.NotNull(availability, nameof(availability));

            // The builder only carries the key; the condition is taken from the availability here,
            // so a toggle cannot be built without passing through When.
            return new FeatureToggle(_featureKey, availability.Condition);
        }
    }
}
