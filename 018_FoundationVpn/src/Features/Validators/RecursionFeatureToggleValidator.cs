/*
 * Detects cycles among feature toggles that inherit other features' states. It first builds a
 * graph from each toggle's key to the keys named by inherited conditions anywhere in its condition
 * tree. Then, for each feature and each direct dependency, it searches the graph for a path back
 * to that feature. Every hit adds a message line, and the toggles are valid only when none was
 * written.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using Foundation.Annotations;
using Foundation.Common.Features;
using Foundation.Common.Features.Toggling;
using Foundation.Common.Features.Toggling.Conditions;
using Foundation.Extensions;

namespace Foundation.Vpn.Features.Validators
{
    /// <summary>
    ///     Validates that a given enumeration of toggles does not contain a cyclic reference between
    ///     the feature conditions.
    /// </summary>
    internal sealed class RecursionFeatureToggleValidator : IFeatureToggleValidator
    {
        #region IFeatureToggleValidator

        /// <inheritdoc />
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Validate(IEnumerable<IFeatureToggle> toggles, out string details)
        {
            Check.NotNull(toggles, nameof(toggles));

            var detailsBuilder = new StringBuilder();
            var featureDependencyGraph = CalculateFeatureDependencyGraph(toggles);
            // A cycle is found when a feature can be reached again by following its dependencies,
            // whether directly, through itself, or through a longer loop such as A to B to C to A.
            foreach (var (featureKey, dependenciesKeyCollection) in featureDependencyGraph)
            {
                var oldestFeatureKey = featureKey;
                foreach (var dependencyKey in dependenciesKeyCollection)
                {
                    // A feature inheriting itself is caught at once, since the search checks the
                    // start key before anything else. For A depending on B, B on C and C on A, the
                    // search from B pops B, then C, then A and succeeds. B and C are reported in
                    // their turn as well, and a feature with two looping dependencies gets two
                    // lines.
                    if (CanReach(featureDependencyGraph, dependencyKey, oldestFeatureKey))
                    {
                        detailsBuilder.AppendLine($"There is at least one cyclic dependency between feature {oldestFeatureKey} and its dependencies.");
                    }
                }
            }

            details = detailsBuilder.ToString();
            return details.Length == 0;
        }

        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void EnumerateFeatureToggleDependencies(IFeatureCondition condition, FeatureKey featureKey, HashSet<FeatureKey> featureKeyCollection)
        {
            // Unary and multary conditions are walked into; only inherited conditions add an edge,
            // and any other kind adds nothing.
            switch (condition)
            {
                case UnaryFeatureCondition unaryFeatureCondition:
                {
                    EnumerateFeatureToggleDependencies(unaryFeatureCondition.Operand, featureKey, featureKeyCollection);
                    break;
                }
                case MultaryFeatureCondition multaryFeatureCondition:
                {
                    foreach (var operand in multaryFeatureCondition.Operands)
                    {
                        EnumerateFeatureToggleDependencies(operand, featureKey, featureKeyCollection);
                    }

                    break;
                }
                case InheritedFeatureCondition inheritedFeatureCondition:
                {
                    featureKeyCollection.Add(inheritedFeatureCondition.FeatureKey);
                    break;
                }
            }
        }

        private static bool CanReach(IReadOnlyDictionary<FeatureKey, HashSet<FeatureKey>> graph, FeatureKey startKey, FeatureKey targetKey)
        {
            var visited = new HashSet<FeatureKey>();
            var pending = new Stack<FeatureKey>();
            pending.Push(startKey);
            while (pending.Count > 0)
            {
                var currentKey = pending.Pop();
                // Checked before the visited test, so a start key equal to the target returns true
                // at once.
                if (EqualityComparer<FeatureKey>.Default.Equals(currentKey, targetKey))
                {
                    return true;
                }

                // The visited set stops loops that do not pass through the target from running
                // forever, and a key with no toggle of its own is a dead end.
                if (!visited.Add(currentKey) || !graph.TryGetValue(currentKey, out var nextKeys))
                {
                    continue;
                }

                foreach (var nextKey in nextKeys)
                {
                    pending.Push(nextKey);
                }
            }

            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private IReadOnlyDictionary<FeatureKey, HashSet<FeatureKey>> CalculateFeatureDependencyGraph(IEnumerable<IFeatureToggle> toggles)
        {
            var featureDependencyGraph = new Dictionary<FeatureKey, HashSet<FeatureKey>>();
            foreach (var toggle in toggles)
            {
                var featureKeyCollection = new HashSet<FeatureKey>();
                EnumerateFeatureToggleDependencies(toggle.Condition, toggle.FeatureKey, featureKeyCollection);
                // Indexer assignment means a key on several toggles keeps only the last toggle's
                // dependencies.
                featureDependencyGraph[toggle.FeatureKey] = featureKeyCollection;
            }

            return featureDependencyGraph;
        }
    }
}
