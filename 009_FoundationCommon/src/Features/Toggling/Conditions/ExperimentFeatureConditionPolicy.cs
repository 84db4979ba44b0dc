namespace Foundation.Common.Features.Toggling.Conditions;

/// <summary>
/// Defines the policy of a <see cref="ExperimentFeatureCondition"/>.
/// </summary>
public enum ExperimentFeatureConditionPolicy
{
    /// <summary>
    /// Determines if the experiment value is equal to true.
    /// </summary>
    EqualToTrue = 0,

    /// <summary>
    /// Determines if the experiment value contains the condition
    /// member.
    /// </summary>
    Contains = 1
}
