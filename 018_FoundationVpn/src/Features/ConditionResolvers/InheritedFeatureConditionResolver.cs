using System.Runtime.CompilerServices;
using Foundation.Annotations;
using Foundation.Common.Features;
using Foundation.Common.Features.Toggling;
using Foundation.Common.Features.Toggling.Conditions;

namespace Foundation.Vpn.Features.ConditionResolvers
{
    /// <summary>
    ///     The class resolves the overall cached value of the specified <see cref="InheritedFeatureCondition" />.
    /// </summary>
    internal sealed class InheritedFeatureConditionResolver : IFeatureConditionResolver
    {
        private readonly FeatureStateResolver _featureStateResolver;

        /// <summary>
        ///     Initializes a new instance of the <see cref="InheritedFeatureConditionResolver" /> class.
        /// </summary>
        /// <param name="featureStateResolver">
        ///     Resolves whether a given feature is enabled.
        /// </param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public InheritedFeatureConditionResolver(FeatureStateResolver featureStateResolver)
        {
            Check.NotNull(featureStateResolver, nameof(featureStateResolver));

            _featureStateResolver = featureStateResolver;
        }

        #region IFeatureConditionResolver

        /// <inheritdoc />
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CanProcess(IFeatureCondition condition)
        {
            return condition is InheritedFeatureCondition;
        }

        /// <inheritdoc />
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Resolve(IFeatureCondition condition)
        {
            // Throws for any condition that is not an InheritedFeatureCondition; callers are
            // expected to have checked CanProcess first.
            var inheritedFeatureCondition = Check.OfType<IFeatureCondition, InheritedFeatureCondition>(condition, nameof(condition));
            // Evaluation goes through the state resolver for the referenced feature, so a cycle
            // between features (see RecursionFeatureToggleValidator) could recurse here without
            // end.
            return _featureStateResolver.IsFeatureEnabled(inheritedFeatureCondition.FeatureKey);
        }

        #endregion
    }
}
