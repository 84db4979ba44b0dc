/*
 * Works out which feature keys a condition resolver can affect, by scanning every toggle in the
 * supplied catalogs. GetFeaturesDependentOn first finds the toggles whose condition tree holds a
 * leaf the resolver can process. For each of those features it then adds the toggles whose
 * conditions inherit from it, followed by the feature itself, and caches the list per resolver.
 * Both searches walk unary and multary conditions recursively, and inheritance is followed only
 * one level deep.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Foundation.Common.Features;
using Foundation.Annotations;
using Foundation.Common.Features.Toggling;
using Foundation.Common.Features.Toggling.Conditions;
using Foundation.Extensions;

namespace Foundation.Vpn.Features
{
   internal sealed class FeatureDependencies
   {
      private readonly IEnumerable<IFeatureToggleCatalog> _catalogs;
      /// <summary>
      /// Keyed by resolver instance; once a list is stored, later changes in the catalogs do not
      /// alter it.
      /// </summary>
      private readonly ConcurrentDictionary<IFeatureConditionResolver, IReadOnlyCollection<FeatureKey>> _dependencyMap;

      [MethodImpl(MethodImplOptions.NoInlining)]
      public FeatureDependencies([NotNull] IEnumerable<IFeatureToggleCatalog> featurePolicies)
      {
         Check.NotNull(featurePolicies, nameof(featurePolicies));
         _catalogs = featurePolicies;
         _dependencyMap = new ConcurrentDictionary<IFeatureConditionResolver, IReadOnlyCollection<FeatureKey>>();
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      public IReadOnlyCollection<FeatureKey> GetFeaturesDependentOn([NotNull] IFeatureConditionResolver resolver)
      {
         Check.NotNull(resolver, nameof(resolver));
         // ToReadOnlyList materializes the lazy iterators so the cache holds a fixed list.
         // Example: if toggle A uses a leaf the resolver processes and toggle B inherits A, the
         // result is [B, A].
         return _dependencyMap.GetOrAdd(resolver, r => DependencyHunt(r).SelectMany(key => DependencyHunt(key)).ToReadOnlyList());
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      private IEnumerable<FeatureKey> DependencyHunt(IFeatureConditionResolver resolver)
      {
         foreach (var featureKey in _catalogs.SelectMany(catalog => catalog.GetFeatureToggles())
            .Where(toggle => CanResolveToTrue(resolver: resolver, condition: toggle.Condition))
            .Select(toggle => toggle.FeatureKey))
         {
            yield return featureKey;
         }
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      private bool CanResolveToTrue(IFeatureConditionResolver resolver, IFeatureCondition condition)
      {
         // The operator is ignored, so a negated or AND-ed leaf counts the same as a plain one.
         switch (condition)
         {
            case UnaryFeatureCondition unaryFeatureCondition:
               return CanResolveToTrue(resolver: resolver, condition: unaryFeatureCondition.Operand);
            case MultaryFeatureCondition multaryFeatureCondition:
               return multaryFeatureCondition.Operands.Any(operand => CanResolveToTrue(resolver, operand));
            default:
               return resolver.CanProcess(condition);
         }
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      private IEnumerable<FeatureKey> DependencyHunt(FeatureKey featureKey)
      {
         foreach (var dependentKey in _catalogs.SelectMany(catalog => catalog.GetFeatureToggles())
            .Where(toggle => toggle.FeatureKey != featureKey)
            .Where(toggle => DependsOn(condition: toggle.Condition, featureKey: featureKey))
            .Select(toggle => toggle.FeatureKey))
         {
            yield return dependentKey;
         }

         // Each feature comes after the features that depend on it.
         yield return featureKey;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      private bool DependsOn(IFeatureCondition condition, FeatureKey featureKey)
      {
         switch (condition)
         {
            case UnaryFeatureCondition unaryFeatureCondition:
               return DependsOn(condition: unaryFeatureCondition.Operand, featureKey: featureKey);
            case MultaryFeatureCondition multaryFeatureCondition:
               return multaryFeatureCondition.Operands.Any(operand => DependsOn(operand, featureKey));
            case InheritedFeatureCondition inheritedFeatureCondition:
               return inheritedFeatureCondition.FeatureKey == featureKey;
            // Only an inherited condition names another feature; other leaves never create a
            // dependency.
            default:
               return false;
         }
      }
   }
}
