/*
 * Decides whether a feature is on by looking up its toggle and asking the resolver that matches
 * the toggle's condition to evaluate it. The toggle table is filled only in Initialize, from every
 * registered toggle catalog, so any query made before that finds nothing and returns false. Each
 * query evaluates the condition again, and no result is cached here.
 */
using System.Collections.Generic;
using System.Linq;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Features.Toggling;
using Foundation.Vpn.Sdk;
using NLog;

namespace Foundation.Vpn.Features
{
    internal sealed class FeatureStateResolver : IServiceControls
    {
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        private readonly IFeatureConditionResolverCatalog _conditionResolverCatalog;
        private readonly IEnumerable<IFeatureToggleCatalog> _featurePolicies;
        /// <summary>
        /// Keyed by FeatureKey. Initialize fills it and IsFeatureEnabled reads it.
        /// </summary>
        private readonly Dictionary<FeatureKey, IFeatureToggle> _featureToggles;

        public FeatureStateResolver(
            [NotNull] IFeatureConditionResolverCatalog conditionResolverCatalog,
            [NotNull] IEnumerable<IFeatureToggleCatalog> featurePolicies)
        {
            Check.NotNull(conditionResolverCatalog, nameof(conditionResolverCatalog));
            Check.NotNull(featurePolicies, nameof(featurePolicies));

            _conditionResolverCatalog = conditionResolverCatalog;
            _featurePolicies = featurePolicies;

            _featureToggles = new Dictionary<FeatureKey, IFeatureToggle>();
        }

        public bool IsFeatureEnabled(FeatureKey featureKey)
        {
            // An unknown key is not an error: it is logged as a warning and treated as disabled.
            if (!_featureToggles.TryGetValue(featureKey, out IFeatureToggle policy))
            {
                _logger.Warn($"Feature policy not registered: {featureKey}.");

                return false;
            }
            
            // The condition selects its resolver from the catalog, and the same condition is then
            // passed to Resolve, so the answer reflects conditions at the moment of the call.
            IFeatureConditionResolver conditionInspector = _conditionResolverCatalog.FindResolverFor(policy.Condition);
            return conditionInspector.Resolve(policy.Condition);
        }

        void IServiceControls.Initialize()
        {
            foreach (IFeatureToggle featurePolicy in _featurePolicies.SelectMany(policy => policy.GetFeatureToggles()))
            {
                // Uses indexer assignment rather than Add, so if two catalogs declare the same
                // key, the one enumerated later replaces the earlier without throwing.
                _featureToggles[featurePolicy.FeatureKey] = featurePolicy;
            }
        }
    }
}
