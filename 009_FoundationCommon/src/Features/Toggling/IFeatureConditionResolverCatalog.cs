namespace Foundation.Common.Features.Toggling;

/// <summary>
/// Provides a catalog of all resolvers that can be used
/// to determine if a feature is active.
/// </summary>
public interface IFeatureConditionResolverCatalog
{
    /// <summary>
    /// Finds and returns the resolver for the specified
    /// condition.
    /// </summary>
    IFeatureConditionResolver FindResolverFor(IFeatureCondition condition);
}
