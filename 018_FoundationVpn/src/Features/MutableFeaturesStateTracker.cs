/*
 * Turns condition-change notifications into per-feature state-change events. When the conditions
 * watcher reports a set of feature keys, each key is resolved again through FeatureStateResolver
 * and compared with the last value this tracker recorded. An event is raised and the new value
 * stored only where the value differs. The recorded states start empty, so the first report for
 * any key always raises an event.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Features;
using Foundation.Common.Features.Toggling;

namespace Foundation.Vpn.Features
{
    /// <summary> Track changes of all declared feature policies. </summary>
    internal sealed class MutableFeaturesStateTracker : IDisposable
    {
        private readonly FeatureStateResolver _featureStateResolver;
        private readonly FeatureConditionsWatcher _conditionsWatcher;
        /// <summary>
        /// Holds the last state published for each key. A key is absent until its first change is
        /// reported.
        /// </summary>
        private readonly ConcurrentDictionary<FeatureKey, bool> _states;

        public MutableFeaturesStateTracker(
            [NotNull] FeatureStateResolver featureStateResolver,
            [NotNull] FeatureConditionsWatcher conditionsWatcher)
        {
            Check.NotNull(featureStateResolver, nameof(featureStateResolver));
            Check.NotNull(conditionsWatcher, nameof(conditionsWatcher));

            _featureStateResolver = featureStateResolver;
            _conditionsWatcher = conditionsWatcher;

            _states = new ConcurrentDictionary<FeatureKey, bool>();

            _conditionsWatcher.FeatureConditionsChanged += OnConditionsChanged;
        }

        public void Dispose()
        {
            _conditionsWatcher.FeatureConditionsChanged -= OnConditionsChanged;
        }

        public event EventHandler<FeatureChangedEventArgs> FeatureChanged;

        private void OnConditionsChanged(object sender, ValueEventArgs<IReadOnlyCollection<FeatureKey>> e)
        {
            foreach (FeatureKey featureKey in e.Value)
            {
                // A missing key becomes null, which never equals a bool, so the first resolution
                // of a key always counts as a change.
                bool? oldState = _states.TryGetValue(featureKey, out bool previousState) ? previousState : (bool?) null;
                bool newState = _featureStateResolver.IsFeatureEnabled(featureKey);
                
                // Example: if the stored value is true and the resolver returns true, no event is
                // raised; if it returns false, false is stored and an event carrying false is
                // raised. A key repeated in one batch is compared against the value just stored,
                // so it raises a second event only if the resolver's answer differs between the
                // two calls.
                if (oldState != newState)
                {
                    _states[featureKey] = newState;
                    FeatureChanged?.Invoke(this, new FeatureChangedEventArgs(featureKey, newState));
                }
            }
        }
    }
}
