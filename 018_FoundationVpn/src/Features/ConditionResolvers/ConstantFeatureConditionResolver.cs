/*
 * Answers constant feature conditions. A condition is accepted only by its runtime type, and
 * resolving it returns the boolean the condition carries, with no lookup or outside state
 * involved.
 */
using System.Runtime.CompilerServices;
using Foundation.Annotations;
using Foundation.Common.Features;
using Foundation.Common.Features.Toggling;
using Foundation.Common.Features.Toggling.Conditions;

namespace Foundation.Vpn.Features.ConditionResolvers
{
    /// <summary>
    ///     The implementation of <see cref="IFeatureConditionResolver" /> for <see cref="ConstantFeatureCondition" />.
    /// </summary>
    internal sealed class ConstantFeatureConditionResolver : IFeatureConditionResolver
    {
        #region IFeatureConditionResolver

        /// <inheritdoc />
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CanProcess(IFeatureCondition condition)
        {
            // A null condition fails the type test, so this returns false for it.
            return condition is ConstantFeatureCondition;
        }

        /// <inheritdoc />
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Resolve(IFeatureCondition condition)
        {
            // The result is the condition's stored Value as is.
            return Check.OfType<IFeatureCondition, ConstantFeatureCondition>(condition, nameof(condition)).Value;
        }

        #endregion
    }
}
