/*
 * Picks the resolver for each feature condition and caches the choice by the condition's runtime
 * type. The first lookup for a type scans the injected resolvers in order and takes the first
 * whose CanProcess accepts the condition. Later conditions of that type reuse the cached resolver
 * without another scan. When nothing accepts, a built-in fallback answers instead.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Foundation.Annotations;
using Foundation.Common.Features;
using Foundation.Common.Features.Toggling;

namespace Foundation.Vpn.Features;

internal sealed class FeatureConditionResolverCatalog : 
    IFeatureConditionResolverCatalog
{
    private readonly UnknownConditionResolver _unknownConditionResolver;
    private readonly IEnumerable<IFeatureConditionResolver> _resolvers;
    
    /// <summary>
    /// Keyed by runtime type, so the resolver chosen for the first condition of a type serves all
    /// later conditions of that type.
    /// </summary>
    private readonly ConcurrentDictionary<System.Type, IFeatureConditionResolver> _resolversCache;

    public FeatureConditionResolverCatalog([NotNull] IEnumerable<IFeatureConditionResolver> resolvers)
    {
        Check.NotNull(resolvers, nameof(resolvers));

        _resolvers = resolvers;
        _unknownConditionResolver = new UnknownConditionResolver();
        _resolversCache = new ConcurrentDictionary<System.Type, IFeatureConditionResolver>();
    }

    public IFeatureConditionResolver FindResolverFor(IFeatureCondition condition)
    {
        Check.NotNull(condition, nameof(condition));
        
        // ConcurrentDictionary.GetOrAdd may run the factory more than once under contention, but
        // only one result is stored.
        return _resolversCache.GetOrAdd(condition.GetType(), _ => FindResolverForCore(condition));
    }

    private IFeatureConditionResolver FindResolverForCore(IFeatureCondition condition)
    {
        return _resolvers.FirstOrDefault(resolver => resolver.CanProcess(condition)) ??
               _unknownConditionResolver;
    }

    /// <summary>
    /// Fallback that claims every condition and resolves each to false, so an unrecognised
    /// condition counts as not met.
    /// </summary>
    private sealed class UnknownConditionResolver : IFeatureConditionResolver
    {
        public bool CanProcess(IFeatureCondition condition) => true;

        public bool Resolve(IFeatureCondition condition) => false;
    }
}
