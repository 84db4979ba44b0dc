namespace Foundation.Common.Features.Toggling;

/// <summary>
/// Responsible for resolving whether the condition of a
/// feature is met.
/// </summary>
public interface IFeatureConditionResolver
{
    /// <summary>
    /// Determines whether the specified condition can be
    /// processed by this resolver.
    /// </summary>
    bool CanProcess(IFeatureCondition condition);

    /// <summary>
    /// Resolves whether the specified feature condition is met.
    /// </summary>
    /// <returns>True, if the condition is met; otherwise, false.</returns>
    bool Resolve(IFeatureCondition condition);
}
