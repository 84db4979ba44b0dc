/*
 * Forwards change notifications from resolvers that can report condition changes as one event
 * naming the affected features. Initialize records each notifying resolver and subscribes to it. A
 * notification maps its sender back to its resolver and asks FeatureDependencies which features
 * depend on that resolver. Dispose unsubscribes and empties the map, so a notification that
 * arrives afterwards raises nothing.
 */
using System;
using System.Collections.Generic;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Features.Toggling;
using Foundation.Vpn.Sdk;

namespace Foundation.Vpn.Features;

internal sealed class FeatureConditionsWatcher : 
    IServiceControls
{
    private readonly IEnumerable<IFeatureConditionResolver> _resolvers;
    private readonly FeatureDependencies _featureDependencies;
    /// <summary>
    /// Maps each notifying resolver to itself as a resolver, so a handler's sender can be turned
    /// back into the key FeatureDependencies expects.
    /// </summary>
    private readonly Dictionary<INotifyFeatureConditionsChanged, IFeatureConditionResolver> _map;
    private readonly object _syncRoot;

    public FeatureConditionsWatcher(
        [NotNull] IEnumerable<IFeatureConditionResolver> resolvers,
        [NotNull] FeatureDependencies featureDependencies)
    {
        Check.NotNull(resolvers, nameof(resolvers));
        Check.NotNull(featureDependencies, nameof(featureDependencies));
        
        _resolvers = resolvers;
        _featureDependencies = featureDependencies;
        _map = new Dictionary<INotifyFeatureConditionsChanged, IFeatureConditionResolver>();
        _syncRoot = new object();
    }

    public event EventHandler<ValueEventArgs<IReadOnlyCollection<FeatureKey>>> FeatureConditionsChanged;

    public void Dispose()
    {
        lock (_syncRoot)
        {
            // Unsubscribes from every recorded notifier before clearing, so none of them keeps a
            // reference to this watcher.
            foreach (var resolver in _map.Keys)
            {
                resolver.ConditionsChanged -= OnFeatureConditionsChanged;    
            }
            
            _map.Clear();
        }
    }

    public void Initialize()
    {
        foreach (var resolver in _resolvers)
        {
            if (resolver is INotifyFeatureConditionsChanged notifyConditionsChanged)
            {
                lock (_syncRoot)
                {
                    // The entry is added before subscribing, so a notification raised right after
                    // subscription already finds its resolver. Dictionary.Add throws if the same
                    // instance appears twice in the sequence.
                    _map.Add(notifyConditionsChanged, resolver);
                }
                
                notifyConditionsChanged.ConditionsChanged += OnFeatureConditionsChanged;
            }              
        }
    }

    private void OnFeatureConditionsChanged(object _, EventArgs __)
    {
        IReadOnlyCollection<FeatureKey> featuresAvailable = null;
        // Only the lookup runs under the lock. The event is raised after the lock is released, so
        // subscribers never run while it is held.
        lock (_syncRoot)
        {
            if (_map.TryGetValue((INotifyFeatureConditionsChanged)_, out var resolver))
            {
                featuresAvailable = _featureDependencies.GetFeaturesDependentOn(resolver);
            }
        }

        if (featuresAvailable is not null)
        {
            FeatureConditionsChanged?.Invoke(this, ValueEventArgs.Create(featuresAvailable));
        }
    }
}
